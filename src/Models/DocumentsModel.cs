/*
 * Holds one title; the Document view receives it in its constructor.
 */
namespace ixsator.Models
{
    public class DocumentsModel
    {
        public string title { get; set; }
    }
}
