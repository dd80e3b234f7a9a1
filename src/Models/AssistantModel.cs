/*
 * Holds one title; AiQuizCon receives it in its constructor.
 */
namespace ixsator.Models
{
    public class AssistantModel
    {
        public string title { get; set; }
    }
}
