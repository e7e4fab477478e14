/*
 * Renders an admin dialog for creating a service package: a name, two required images, rich-text
 * details and a sequence number. Picking a file runs one of the image handlers, which shrinks the
 * image, reads its bytes and stores them as base64 in a component field, so the preview can show
 * it on the next render. Saving goes first through the form's data-annotation validation, then
 * through OnSave's own checks. Only after those pass are the image fields copied onto the shared
 * request model and sent to the service. On success the dialog is closed through JavaScript and
 * the browser moves to the new package's package-types page.
 */
using SyneRel.Client.Services.Interfaces;
using SyneRel.Model.Dtos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Syncfusion.Blazor.RichTextEditor;
using System.Linq.Expressions;
using System.Net.Http;

namespace SyneRel.Client.Pages.Admin
{
    [Authorize(Roles = "admin")]
    public class AddServicePackageModal : ComponentBase
    {
        /// <summary>
        /// One request object for the component's whole lifetime: the form inputs write into it
        /// directly, and OnSave adds the images just before sending it.
        /// </summary>
        AddServicePackageRequestDto model = new AddServicePackageRequestDto();
        /// <summary>
        /// Holds one or more messages separated by newlines. The alert box renders it with
        /// white-space: pre-line, so each message appears on its own line.
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// Start as empty objects rather than null, so the preview checks in the render code can
        /// read fileName without a null check. They stay empty until a file is chosen.
        /// </summary>
        ImageFileDto image1 = new ImageFileDto();
        ImageFileDto image2 = new ImageFileDto();

        /// <summary>
        /// Toolbar buttons for the details editor, in display order. Each Separator entry draws a
        /// divider between groups of commands.
        /// </summary>
        List<ToolbarItemModel> Tools = new List<ToolbarItemModel>() {
    new ToolbarItemModel() { Command = ToolbarCommand.Bold },
    new ToolbarItemModel() { Command = ToolbarCommand.Italic },
    new ToolbarItemModel() { Command = ToolbarCommand.Underline },
    new ToolbarItemModel() { Command = ToolbarCommand.Separator },
    new ToolbarItemModel() { Command = ToolbarCommand.FontName },
    new ToolbarItemModel() { Command = ToolbarCommand.FontSize },
    new ToolbarItemModel() { Command = ToolbarCommand.FontColor },
    new ToolbarItemModel() { Command = ToolbarCommand.BackgroundColor  },
    new ToolbarItemModel() { Command = ToolbarCommand.Separator },
    new ToolbarItemModel() { Command = ToolbarCommand.Formats },
    new ToolbarItemModel() { Command = ToolbarCommand.Alignments },
    new ToolbarItemModel() { Command = ToolbarCommand.OrderedList },
    new ToolbarItemModel() { Command = ToolbarCommand.UnorderedList },
    new ToolbarItemModel() { Command = ToolbarCommand.Outdent },
    new ToolbarItemModel() { Command = ToolbarCommand.Indent },
    new ToolbarItemModel() { Command = ToolbarCommand.Separator },
    new ToolbarItemModel() { Command = ToolbarCommand.CreateLink },
    new ToolbarItemModel() { Command = ToolbarCommand.Image },
    new ToolbarItemModel() { Command = ToolbarCommand.CreateTable },
    new ToolbarItemModel() { Command = ToolbarCommand.Separator },
    new ToolbarItemModel() { Command = ToolbarCommand.SourceCode },
    new ToolbarItemModel() { Command = ToolbarCommand.Separator },
    new ToolbarItemModel() { Command = ToolbarCommand.Undo },
    new ToolbarItemModel() { Command = ToolbarCommand.Redo }
};

        /// <summary>
        /// Supplied by dependency injection when the component is created. They are unset inside
        /// the constructor and field initialisers.
        /// </summary>
        [Inject] private IServicePackageService _servicePackage { get; set; }
        [Inject] private NavigationManager navManager { get; set; }
        [Inject] private IJSRuntime js { get; set; }

        /// <summary>
        /// Accepts up to 10 files; GetMultipleFiles throws if more are selected. Each file
        /// overwrites image1, so only the last one processed is kept.
        /// </summary>
        protected async Task Image1OnChange(InputFileChangeEventArgs e)
        {
            var files = e.GetMultipleFiles(10);
            foreach (var file in files)
            {
                // Asks the browser to scale the image to fit within 800×800 while keeping its
                // aspect ratio. For example, a 1600×1200 photo comes back as 800×600.
                IBrowserFile resizedFile = await file.RequestImageFileAsync(file.ContentType, 800, 800);

                // The buffer is sized to the resized file's exact length, so the read below fills
                // it completely.
                var buf = new byte[resizedFile.Size];

                // OpenReadStream throws if the resized file is larger than 512000 bytes. Nothing
                // here catches that, so image1 keeps its previous value.
                using (var stream = resizedFile.OpenReadStream(maxAllowedSize: 512000))
                {
                    await stream.ReadExactlyAsync(buf);
                }

                // Base64 grows the data by a third: 300000 bytes become 400000 characters. That
                // string is later both the preview's data URI body and the payload sent to the
                // service.
                image1 = new ImageFileDto
                {
                    base64data = Convert.ToBase64String(buf),
                    contentType = file.ContentType,
                    fileName = file.Name
                };
            }
        }

        /// <summary>
        /// Same steps as Image1OnChange, but the result goes into image2. The last of up to 10
        /// files wins, and the same 800×800 resize and 512000-byte read limit apply.
        /// </summary>
        protected async Task Image2OnChange(InputFileChangeEventArgs e)
        {
            var files = e.GetMultipleFiles(10);
            foreach (var file in files)
            {
                IBrowserFile resizedFile = await file.RequestImageFileAsync(file.ContentType, 800, 800);

                var buf = new byte[resizedFile.Size];

                using (var stream = resizedFile.OpenReadStream(maxAllowedSize: 512000))
                {
                    await stream.ReadExactlyAsync(buf);
                }

                image2 = new ImageFileDto
                {
                    base64data = Convert.ToBase64String(buf),
                    contentType = file.ContentType,
                    fileName = file.Name
                };
            }
        }

        /// <summary>
        /// Disables the Save button and shows its spinner while true. Every path through OnSave
        /// sets it back to false.
        /// </summary>
        bool isSaving;

        /// <summary>
        /// Runs only from the form's OnValidSubmit, so data-annotation rules have already passed.
        /// The checks below add rules the annotations do not cover.
        /// </summary>
        protected async Task OnSave()
        {
            // Because the handler is async, Blazor re-renders at the first awaited call, so the
            // spinner is visible while the service call runs. Clearing errorMessage here removes
            // messages left from the previous attempt.
            isSaving = true;
            errorMessage = "";

            try
            {
                bool isValid = true;
                // Every failed check is appended rather than stopping at the first one. If both
                // the name and image 2 are missing, the alert shows two lines: "Name is required."
                // and "Image 2 is required."
                if (string.IsNullOrEmpty(model.Name))
                {
                    isValid = false;
                    errorMessage += "Name is required.\n";
                }

                // The null-conditional treats a null image object the same as one with no data.
                if (string.IsNullOrEmpty(image1?.base64data))
                {
                    isValid = false;
                    errorMessage += "Image 1 is required.\n";
                }

                if (string.IsNullOrEmpty(image2?.base64data))
                {
                    isValid = false;
                    errorMessage += "Image 2 is required.";
                }

                // Returns before any await, so the validation messages and the re-enabled button
                // appear in a single render when the handler finishes.
                if (!isValid)
                {
                    isSaving = false;
                    return;
                }

                // The images are attached only now, so the model never carries image data from a
                // failed attempt. The ImagePath fields are given the same base64 text as the image
                // objects.
                model.Image1 = image1;
                model.Image2 = image2;

                model.ImagePath1 = image1.base64data;
                model.ImagePath2 = image2.base64data;

                var response = await _servicePackage.AddServicePackages(model);
                // A null response leaves the dialog open with no error message; only isSaving is
                // reset.
                if (response != null)
                {
                    // closeAddPackageModal must exist as a global JavaScript function on the page.
                    // If it doesn't, InvokeVoidAsync throws, the catch shows the message, and
                    // navigation does not happen.
                    await js.InvokeVoidAsync("closeAddPackageModal");

                    // Goes to the package-types page of the package just created, using the Id the
                    // service returned.
                    navManager.NavigateTo($"/admin/service-package/{response.Id}/package-types");
                }
            }
            catch (Exception ex) 
            {
                // Replaces any messages built up above with the exception text alone.
                errorMessage = ex.Message;
            }
            isSaving = false;
           
        }

        /// <summary>
        /// The numbers passed to each builder call are sequence numbers that Blazor uses to match
        /// elements between renders. Each must stay fixed for its position in the code, and numbers
        /// inside skipped if-blocks are still reserved, so a block appearing or disappearing
        /// doesn't shift the rest.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal fade");
            // The close button uses data-mdb-dismiss to close this element by its id, modal-add,
            // and the JavaScript function called after saving closes it too.
            builder.AddAttribute(2, "id", "modal-add");
            builder.AddAttribute(3, "data-mdb-backdrop", "static");
            builder.AddAttribute(4, "tabindex", "-1");
            builder.AddAttribute(5, "aria-labelledby", "staticBackdropLabel");
            builder.AddAttribute(6, "aria-hidden", "true");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "modal-dialog modal-xl");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "modal-content");
            builder.AddMarkupContent(11, "<div class=\"modal-header\"><h5 class=\"modal-title\" id=\"exampleModalLabel\">Add Service Package</h5>\r\n                <button type=\"button\" class=\"btn-close\" data-mdb-dismiss=\"modal\" aria-label=\"Close\"></button></div>\r\n            ");
            // EditForm owns the EditContext. Submitting runs validation and calls OnSave only when
            // it passes.
            builder.OpenComponent<EditForm>(12);
            builder.AddAttribute(13, "Model", model);
            builder.AddAttribute(14, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnSave));
            // The form's content is a fragment with its own builder, so its sequence numbers
            // continue from 16. The EditContext parameter is not used inside.
            builder.AddAttribute(15, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                formBuilder.OpenElement(16, "div");
                formBuilder.AddAttribute(17, "class", "modal-body");
                formBuilder.OpenElement(18, "div");
                formBuilder.AddAttribute(19, "class", "row");
                formBuilder.OpenElement(20, "div");
                formBuilder.AddAttribute(21, "class", "col-md-12");
                // Shown only when at least one message exists, which happens after a failed save.
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    formBuilder.OpenElement(22, "div");
                    formBuilder.AddAttribute(23, "class", "alert alert-danger");
                    formBuilder.AddAttribute(24, "role", "alert");
                    formBuilder.AddAttribute(25, "data-mdb-color", "danger");
                    formBuilder.OpenElement(26, "p");
                    formBuilder.AddAttribute(27, "style", "white-space: pre-line");
                    formBuilder.AddContent(28, errorMessage);
                    formBuilder.CloseElement();
                    formBuilder.CloseElement();
                }
                // Enforces the data-annotation attributes on the request model before
                // OnValidSubmit fires. ValidationMessage components display the per-field errors.
                formBuilder.OpenComponent<DataAnnotationsValidator>(29);
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(30, "\r\n                                ");

                formBuilder.OpenElement(31, "div");
                formBuilder.AddAttribute(32, "class", "form-group mb-3");
                formBuilder.AddMarkupContent(33, "<label for=\"Name\" class=\"form-label\">Name</label>\r\n                                    ");
                formBuilder.OpenComponent<InputText>(34);
                formBuilder.AddAttribute(35, "id", "Name");
                formBuilder.AddAttribute(36, "placeholder", "Name");
                formBuilder.AddAttribute(37, "class", "form-control");
                // Value, ValueChanged and ValueExpression together form a two-way binding to
                // model.Name. ValueExpression tells validation which field an error belongs to.
                formBuilder.AddAttribute(38, "Value", model.Name);
                formBuilder.AddAttribute(39, "ValueChanged", EventCallback.Factory.Create<string>(this, value => model.Name = value));
                formBuilder.AddAttribute(40, "ValueExpression", (Expression<Func<string>>)(() => model.Name));
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(41, "\r\n                                    ");
                formBuilder.OpenComponent<ValidationMessage<string>>(42);
                formBuilder.AddAttribute(43, "For", (Expression<Func<string>>)(() => model.Name));
                formBuilder.CloseComponent();
                formBuilder.CloseElement();
                formBuilder.AddMarkupContent(44, "\r\n                                ");

                formBuilder.OpenElement(45, "div");
                formBuilder.AddAttribute(46, "class", "form-group mb-3");
                // The preview appears once a file has been read, because only the handlers set
                // fileName. The src becomes a data URI such as data:image/png;base64, followed by
                // the stored text.
                if (!string.IsNullOrEmpty(image1.fileName))
                {
                    formBuilder.OpenElement(47, "div");
                    formBuilder.AddAttribute(48, "class", "row");
                    formBuilder.OpenElement(49, "img");
                    formBuilder.AddAttribute(50, "src", "data:" + image1.contentType + ";base64," + image1.base64data);
                    formBuilder.AddAttribute(51, "style", "max-width: 150px; max-height: 150px;");
                    formBuilder.CloseElement();
                    formBuilder.CloseElement();
                }
                formBuilder.AddMarkupContent(52, "<label for=\"ImagePath1\" class=\"form-label\">Image 1</label>\r\n                                    ");
                formBuilder.OpenComponent<InputFile>(53);
                formBuilder.AddAttribute(54, "id", "ImagePath1");
                formBuilder.AddAttribute(55, "class", "form-control");
                // accept only filters the browser's file picker. The handler itself does not check
                // the content type.
                formBuilder.AddAttribute(56, "accept", "image/png, image/jpeg, image/gif");
                formBuilder.AddAttribute(57, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, Image1OnChange));
                formBuilder.CloseComponent();
                formBuilder.CloseElement();
                formBuilder.AddMarkupContent(58, "\r\n                                ");

                formBuilder.OpenElement(59, "div");
                formBuilder.AddAttribute(60, "class", "form-group mb-3");
                if (!string.IsNullOrEmpty(image2.fileName))
                {
                    formBuilder.OpenElement(61, "div");
                    formBuilder.AddAttribute(62, "class", "row");
                    formBuilder.OpenElement(63, "img");
                    formBuilder.AddAttribute(64, "src", "data:" + image2.contentType + ";base64," + image2.base64data);
                    formBuilder.AddAttribute(65, "style", "max-width: 150px; max-height: 150px;");
                    formBuilder.CloseElement();
                    formBuilder.CloseElement();
                }
                formBuilder.AddMarkupContent(66, "<label for=\"ImagePath2\" class=\"form-label\">Image 2</label>\r\n                                    ");
                formBuilder.OpenComponent<InputFile>(67);
                formBuilder.AddAttribute(68, "id", "ImagePath2");
                formBuilder.AddAttribute(69, "class", "form-control");
                formBuilder.AddAttribute(70, "accept", "image/png, image/jpeg, image/gif");
                formBuilder.AddAttribute(71, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, Image2OnChange));
                formBuilder.CloseComponent();
                formBuilder.CloseElement();
                formBuilder.AddMarkupContent(72, "\r\n                                ");

                formBuilder.OpenElement(73, "div");
                formBuilder.AddAttribute(74, "class", "form-group mb-3");
                formBuilder.AddMarkupContent(75, "<label for=\"Details\" class=\"form-label\">Details</label>\r\n                                    ");
                // Binds the editor's HTML to model.Detail. The nested fragment supplies the
                // toolbar settings that use the Tools list.
                formBuilder.OpenComponent<SfRichTextEditor>(76);
                formBuilder.AddAttribute(77, "Value", model.Detail);
                formBuilder.AddAttribute(78, "ValueChanged", EventCallback.Factory.Create<string>(this, value => model.Detail = value));
                formBuilder.AddAttribute(79, "ValueExpression", (Expression<Func<string>>)(() => model.Detail));
                formBuilder.AddAttribute(80, "ChildContent", (RenderFragment)(editorBuilder =>
                {
                    editorBuilder.OpenComponent<RichTextEditorToolbarSettings>(81);
                    editorBuilder.AddAttribute(82, "Items", Tools);
                    editorBuilder.CloseComponent();
                }));
                formBuilder.CloseComponent();
                formBuilder.CloseElement();
                formBuilder.AddMarkupContent(83, "\r\n                                ");

                formBuilder.OpenElement(84, "div");
                formBuilder.AddAttribute(85, "class", "form-group mb-3");
                formBuilder.AddMarkupContent(86, "<label for=\"Sequence\" class=\"form-label\">Sequence</label>\r\n                                    ");
                formBuilder.OpenComponent<InputNumber<int>>(87);
                formBuilder.AddAttribute(88, "id", "Sequence");
                formBuilder.AddAttribute(89, "placeholder", "Sequence");
                formBuilder.AddAttribute(90, "class", "form-control");
                // min is passed to the input as a plain HTML attribute, so only the browser
                // applies it; the bound value itself is not clamped here.
                formBuilder.AddAttribute(91, "min", "0");
                formBuilder.AddAttribute(92, "Value", model.Sequence);
                formBuilder.AddAttribute(93, "ValueChanged", EventCallback.Factory.Create<int>(this, value => model.Sequence = value));
                formBuilder.AddAttribute(94, "ValueExpression", (Expression<Func<int>>)(() => model.Sequence));
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(95, "\r\n                                    ");
                formBuilder.OpenComponent<ValidationMessage<int>>(96);
                formBuilder.AddAttribute(97, "For", (Expression<Func<int>>)(() => model.Sequence));
                formBuilder.CloseComponent();
                formBuilder.CloseElement();
                // These four closes end, in order, the Sequence form group, the column, the row
                // and the modal body. The footer can then sit directly inside the form.
                formBuilder.CloseElement();
                formBuilder.CloseElement();
                formBuilder.CloseElement();
                formBuilder.AddMarkupContent(98, "\r\n                ");

                formBuilder.OpenElement(99, "div");
                formBuilder.AddAttribute(100, "class", "modal-footer");
                // This button has no type attribute, so inside a form it acts as a submit button
                // and triggers the EditForm. When isSaving is false, Blazor leaves the disabled
                // attribute out entirely.
                formBuilder.OpenElement(101, "button");
                formBuilder.AddAttribute(102, "disabled", isSaving);
                formBuilder.AddAttribute(103, "class", "btn btn-success");
                if (isSaving)
                {
                    formBuilder.AddMarkupContent(104, "<span class=\"spinner-border spinner-border-sm mr-1\"></span>");
                }
                formBuilder.AddMarkupContent(105, "                        Save\r\n                    ");
                formBuilder.CloseElement();
                formBuilder.CloseElement();
            }));
            builder.CloseComponent();
            // Closes modal-content, modal-dialog and the outer modal element, in that order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
