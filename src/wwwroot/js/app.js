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
