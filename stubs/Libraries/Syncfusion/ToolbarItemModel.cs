// Stand-in for Syncfusion.Blazor.RichTextEditor's ToolbarItemModel (not served here): one toolbar item.
namespace Syncfusion.Blazor.RichTextEditor
{
    public class ToolbarItemModel
    {
        public ToolbarCommand Command { get; set; }
    }
}
