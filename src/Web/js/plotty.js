// Draws the map page from js/generated.data.js: the continent's tiles in L.CRS.Simple, bounded by
// southWest/northEast (continent coordinates at max_zoom), and the listed positions as a line.
var map = L.map('map', { crs: L.CRS.Simple, minZoom: min_zoom, maxZoom: max_zoom, layers: layers });
L.control.layers(layerNames).addTo(map);

function toLatLng(point) {
    return map.unproject(point, max_zoom);
}

var bounds = L.latLngBounds(toLatLng(southWest), toLatLng(northEast));
map.setMaxBounds(bounds);

var line = L.polyline(paths.map(function (path) { return path.map(toLatLng); }),
    { color: '#ff3030', weight: 4 }).addTo(map);

var hasPoints = paths.some(function (path) { return path.length > 0; });
map.setView(hasPoints ? line.getBounds().getCenter() : bounds.getCenter(), defaultZoom);
