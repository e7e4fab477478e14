// The page functions that the client's C# calls through JS interop, each defined once.

// Closes the MDB modal with the given id.
function closeModal(id) {
    const element = document.getElementById(id);
    if (element) {
        mdb.Modal.getOrCreateInstance(element).hide();
    }
}

// Prepares the rich text editors of the modals as one opens: the editor's dialogs open outside the
// modal, so the modal must not keep the focus inside itself.
function initRTEtoolbar() {
    document.querySelectorAll('.modal').forEach(modal => {
        if (modal.querySelector('.rich-text-editor')) {
            modal.setAttribute('data-mdb-focus', 'false');
            const instance = mdb.Modal.getInstance(modal);
            if (instance) {
                instance._config.focus = false;
                instance._focustrap.deactivate();
            }
        }
    });
}

// The booking wizard's first step is the services page it came from.
function backToPreviousPage() {
    history.back();
}

// How many of the booking page's policy boxes are ticked.
function getCountAggreedPolicy() {
    return document.querySelectorAll('.chk-policy:checked').length;
}

// Lets the booking page check again, now that a policy box has changed, whether it may be submitted.
function ValidateAndEnableSubmitBookingButton(dotNetRef) {
    return dotNetRef.invokeMethodAsync('JsValidateAndEnableSubmitBookingButton');
}

// Attaches the places library's address autocomplete to the booking form's Find Address box, once
// a box; a picked place fills the address fields through the page's selectAddress.
function initAddressSearch(dotNetRef) {
    const input = document.getElementById('BookingSearchAddress');
    if (!input || input.dataset.addressSearch) {
        return;
    }
    input.dataset.addressSearch = 'on';
    const autocomplete = new google.maps.places.Autocomplete(input, { types: ['address'] });
    autocomplete.addListener('place_changed', () => {
        const components = autocomplete.getPlace().address_components;
        const part = type => (components.find(x => x.types.includes(type)) || { long_name: '' }).long_name;
        const street = (part('street_number') + ' ' + part('route')).trim();
        dotNetRef.invokeMethodAsync('selectAddress', street, part('locality'), part('administrative_area_level_1'), part('postal_code'), part('country'));
    });
}

// Closes the Add Service Package modal once the package is saved.
function closeAddPackageModal() {
    closeModal('modal-add');
}
