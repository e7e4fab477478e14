namespace SyneRel.Client.Pages
{
    public partial class Schedule
    {
    }
}
