/*
 * Question states numbered from Open = 1, ending at IncompleteAnswer = 4.
 */
namespace Soldera.Models.Consulting
{
    public enum ConsultingQuestionStates
    {
        Open = 1,
        Answered,
        Closed,
        IncompleteAnswer
    }
}
