/*
 * Code-behind for a Blazor page restricted to users in the admin role, holding a cascaded service
 * list, editing-state fields and JavaScript interop.
 */
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

using Microsoft.JSInterop;

namespace SyneRel.Client.Pages.Admin
{

    [Authorize(Roles = "admin")]
    public partial class ServiceList : ComponentBase
    {
        /// <summary>
        /// Bound by type to the nearest ancestor cascading a List&lt;ServiceDto&gt;; stays null if
        /// none does.
        /// </summary>
        [CascadingParameter]
        public List<ServiceDto> model { get; set; }

        /// <summary>
        /// All three start at zero until assigned.
        /// </summary>
        int editingId;
        int serviceId;
        int editingItemId;

        /// <summary>
        /// Set by dependency injection before the component's lifecycle methods run.
        /// </summary>
        [Inject]
        private IJSRuntime js { get; set; }



    }
}
