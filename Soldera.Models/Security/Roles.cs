/*
 * User roles numbered from SolderaAdmin = 1 through GeneralUser = 6, stored by number in
 * User.RolesId.
 */
namespace Soldera.Models.Security
{
    public enum Roles
    {
        SolderaAdmin = 1,
        Admin = 2,
        Consultant = 3,
        Owner = 4,
        Resident = 5,
        GeneralUser = 6

    }
}
