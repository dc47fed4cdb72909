using System;
using System.Collections.Generic;
using System.Linq;
using Soldera.Models.Consulting;
using Soldera.Models.Phs;
using Soldera.Models.Security;
using Xunit;

namespace Soldera.Tests.Api
{
    /// <summary>
    /// The rules that the model classes of Soldera.Models carry.
    /// </summary>
    public class ModelTests
    {
        [Fact]
        public void HasRoleReadsARoleListWithSpaces()
        {
            var user = new User { RolesId = "2, 4" };
            Assert.True(user.HasRole(Roles.Admin));
            Assert.True(user.HasRole(Roles.Owner));
            Assert.False(user.HasRole(Roles.Resident));
        }

        [Fact]
        public void LatestDateLooksAtTheChildren()
        {
            var sent = new DateTime(2024, 5, 1);
            var reply = new DateTime(2024, 5, 3);
            Assert.Equal(sent, new Message { DateSent = sent }.LatestDate());
            var message = new Message
            {
                DateSent = sent,
                ChildrenMessages = new[] { new Message { DateSent = reply }, new Message { DateSent = sent.AddDays(1) } }
            };
            Assert.Equal(reply, message.LatestDate());
        }

        [Fact]
        public void HasUnReadIsForADestinataryThatHasNotRead()
        {
            var message = new Message
            {
                MessageDestinataries = new[]
                {
                    new MessageDestinatary { User = new User { UserId = 1 }, Read = false },
                    new MessageDestinatary { User = new User { UserId = 2 }, Read = true }
                }
            };
            Assert.True(message.HasUnRead(1));
            Assert.False(message.HasUnRead(2));
            Assert.False(message.HasUnRead(3));
        }

        [Fact]
        public void TotalConsultantsCountsTheChildren()
        {
            var profession = new ConsultingProfession
            {
                Consultants = new List<User> { new User() },
                Children = new List<ConsultingProfession>
                {
                    new ConsultingProfession { Consultants = new List<User> { new User(), new User() } },
                    new ConsultingProfession { Consultants = new List<User>() }
                }
            };
            Assert.Equal(3, profession.TotalConsultants);
            // a leaf: no Children list, its own consultants still count
            Assert.Equal(1, new ConsultingProfession { Consultants = new List<User> { new User() } }.TotalConsultants);
        }

        [Fact]
        public void ProfessionsAreDistinctById()
        {
            var professions = new[]
            {
                new ConsultingProfession { ConsultingProfessionId = 1, Name = "Derecho" },
                new ConsultingProfession { ConsultingProfessionId = 2, Name = "Contabilidad" },
                new ConsultingProfession { ConsultingProfessionId = 1, Name = "Derecho (copia)" }
            };
            var distinct = professions.Distinct(new ConsultingProfession()).ToList();
            Assert.Equal(new[] { "Derecho", "Contabilidad" }, distinct.Select(p => p.Name));
        }
    }
}
