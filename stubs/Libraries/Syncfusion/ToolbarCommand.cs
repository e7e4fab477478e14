// Stand-in for Syncfusion.Blazor.RichTextEditor's ToolbarCommand (not served here): the commands the client lists.
namespace Syncfusion.Blazor.RichTextEditor
{
    public enum ToolbarCommand
    {
        Bold, Italic, Underline, Separator, FontName, FontSize, FontColor, BackgroundColor, Formats, Alignments,
        OrderedList, UnorderedList, Outdent, Indent, CreateLink, Image, CreateTable, SourceCode, Undo, Redo
    }
}
