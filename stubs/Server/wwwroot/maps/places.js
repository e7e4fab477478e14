// Stand-in for the map provider's places library, which can't be had here; the stand-in server
// serves it to the page. Only the members the client's address search calls: an Autocomplete on a
// text box that reads what the user typed as "street, city, state postcode, country" and, on Enter
// or when the box is left, gives those parts back as the picked place.
(function () {
    function parse(text) {
        const parts = text.split(',').map(x => x.trim());
        if (parts.length !== 4 || parts.some(x => !x)) {
            return null;
        }
        const street = parts[0].match(/^(\d+\S*)\s+(.+)$/);
        const statePostcode = parts[2].match(/^(.+?)\s+(\S+)$/);
        const component = (name, types) => ({ long_name: name, short_name: name, types: types });
        return {
            formatted_address: text,
            address_components: [
                street ? component(street[1], ['street_number']) : null,
                component(street ? street[2] : parts[0], ['route']),
                component(parts[1], ['locality', 'political']),
                component(statePostcode ? statePostcode[1] : parts[2], ['administrative_area_level_1', 'political']),
                statePostcode ? component(statePostcode[2], ['postal_code']) : null,
                component(parts[3], ['country', 'political']),
            ].filter(x => x)
        };
    }

    class Autocomplete {
        constructor(input) {
            this.place = null;
            this.listeners = [];
            const pick = () => {
                const place = parse(input.value);
                if (place) {
                    this.place = place;
                    this.listeners.forEach(listener => listener());
                }
            };
            input.addEventListener('change', pick);
            input.addEventListener('keydown', e => {
                if (e.key === 'Enter') {
                    e.preventDefault();
                    pick();
                }
            });
        }

        addListener(eventName, handler) {
            if (eventName === 'place_changed') {
                this.listeners.push(handler);
            }
        }

        getPlace() {
            return this.place;
        }
    }

    window.google = window.google || {};
    window.google.maps = window.google.maps || {};
    window.google.maps.places = { Autocomplete: Autocomplete };
})();
