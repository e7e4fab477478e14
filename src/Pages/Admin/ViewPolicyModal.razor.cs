using Microsoft.AspNetCore.Components;

namespace SyneRel.Client.Pages.Admin
{
    /// <summary>
    /// Shows the policy that the booking page's link names; its detail is HTML.
    /// </summary>
    public partial class ViewPolicyModal : ComponentBase
    {
        [Parameter]
        public string policyTitle { get; set; } = "";
        [Parameter]
        public string policyDetail { get; set; } = "";
    }
}
