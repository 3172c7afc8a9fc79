namespace TVAMS.PresentationServices.ViewObjects
{
    public class ObjectModel
    {
        /// <summary>The code of a "CODE - Name" display text: the part before the first " - ", trimmed.</summary>
        public static string GetCodeFrom(string text)
        {
            int separator = text.IndexOf(" - ");
            return (separator < 0 ? text : text.Substring(0, separator)).Trim();
        }
    }
}
