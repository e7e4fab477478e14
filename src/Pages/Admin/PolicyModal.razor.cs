/*
 * Form behind the policies list. A cascaded policy id of 0 means a new, empty policy, and any
 * other id loads that policy when the id changes. On save a missing title is rejected; Id 0 adds
 * the policy and clears the form, and otherwise UpdatePolicy must return true. Success shows a
 * toast, raises the policy service's saving event so the list reloads, and closes the modal, while
 * any exception, a failed update included, lands in errorMessage.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Blazored.Toast.Services;

namespace SyneRel.Client.Pages.Admin
{
    /// <summary>
    /// Adds a policy, or edits the one whose id Policies cascades; a save makes the list reload.
    /// </summary>
    public partial class PolicyModal : ComponentBase
    {
        [CascadingParameter]
        public int policyId { get; set; }

        private PolicyDto model = new PolicyDto();
        private int loadedId;
        private string errorMessage = "";
        private bool isSaving;

        [Inject]
        private IPolicyService _policyService { get; set; }
        [Inject]
        private IToastService _toastService { get; set; }
        [Inject]
        private IJSRuntime js { get; set; }

        protected override async Task OnParametersSetAsync()
        {
            // Zero is a real state here: switching from editing back to 0 resets the form to a
            // blank model, while a re-render with the same id keeps the typing.
            if (policyId != loadedId)
            {
                loadedId = policyId;
                errorMessage = "";
                model = policyId == 0 ? new PolicyDto() : await _policyService.FindPolicyById(policyId);
            }
        }

        protected async Task OnSave()
        {
            isSaving = true;
            errorMessage = "";
            try
            {
                if (string.IsNullOrEmpty(model.Title))
                {
                    errorMessage = "Title is required.";
                }
                else
                {
                    // Id comes from the model, so a policy fetched by a non-zero id is updated and
                    // a blank one is added.
                    if (model.Id == 0)
                    {
                        await _policyService.AddPolicy(model);
                        // Clearing after an add keeps the next new-policy form blank, because
                        // policyId and loadedId both stay 0 and no reload happens.
                        model = new PolicyDto();
                    }
                    else if (!await _policyService.UpdatePolicy(model))
                    {
                        // Sends a false result down the same path as a thrown exception, so the
                        // modal stays open with the message.
                        throw new Exception("Error saving policy.");
                    }
                    _toastService.ShowSuccess("Policy was successfully saved.");
                    _policyService.RaiseEventOnSuccessSaving();
                    await js.InvokeVoidAsync("closeModal", "modal-policy");
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            isSaving = false;
        }
    }
}
