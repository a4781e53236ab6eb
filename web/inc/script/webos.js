// Client side of the Zallania WebOS desktop: the functions the server registers, and the desktop postback.

// Runs f once the page is parsed (script blocks registered by the server run before their elements exist).
function whenReady(f) {
    if (document.readyState === 'loading') document.addEventListener('DOMContentLoaded', f); else f();
}

// Every desktop command (RegisterWindow[..], UnregisterWindow[..], RegisterDialog[..], ...) posts to the update panel.
function postDesktop(command) {
    __doPostBack('ctl00_UpdatePanel1', command);
}

function toggleElement(id) {
    var element = document.getElementById(id);
    if (element) element.style.display = element.style.display === 'none' ? '' : 'none';
}

// Window menu: its "?" entry (the last one) opens the app's About dialog.
function drawAppMenu(imagesPath, menuId, appId) {
    var menu = document.getElementById(menuId);
    var links = menu.lastChild.getElementsByTagName('a');
    if (links.length > 0) links[links.length - 1].onclick = function () { postDesktop('RegisterDialog[' + appId + ',About]'); return false; };
}

// Desktop context menu, shown at the mouse on a right click; its "about" entry opens the About dialog.
function drawContextMenu(menuId) {
    whenReady(function () {
        var menu = document.getElementById(menuId);
        menu.parentNode.oncontextmenu = function (e) {
            menu.style.left = e.pageX + 'px';
            menu.style.top = e.pageY + 'px';
            menu.style.display = 'block';
            return false;
        };
        document.addEventListener('click', function () { menu.style.display = 'none'; });
        var about = menu.querySelector('li#about');
        if (about) about.onclick = function () { postDesktop('RegisterDialog[WebOS,About]'); };
    });
}

// Tree view: a click on a node with sub nodes opens or closes them.
function drawTreeView(treeId) {
    whenReady(function () {
        var items = document.getElementById(treeId).getElementsByTagName('li');
        for (var i = 0; i < items.length; i++) {
            items[i].onclick = function (e) {
                var sub = this.getElementsByTagName('ul')[0];
                if (sub) sub.style.display = sub.style.display === 'none' ? '' : 'none';
                e.stopPropagation();
            };
        }
    });
}

function loadStyleSheet(path) {
    if (document.querySelector('link[href="' + path + '"]')) return;
    var link = document.createElement('link');
    link.rel = 'stylesheet';
    link.href = path;
    document.getElementsByTagName('head')[0].appendChild(link);
}

function loadScriptInclude(path) {
    if (document.querySelector('script[src="' + path + '"]')) return;
    var script = document.createElement('script');
    script.src = path;
    document.getElementsByTagName('head')[0].appendChild(script);
}

function unloadScriptInclude(path) {
    var script = document.querySelector('script[src="' + path + '"]');
    if (script) script.parentNode.removeChild(script);
}

function setWindowStatusBarText(text, labelId) {
    whenReady(function () { document.getElementById(labelId).textContent = text; });
}

// Taskbar: shows a window again (minimized ones are hidden) and brings it to the front.
function showMinimizedApp(appId, minimize) {
    var win = document.getElementById('window_' + appId);
    if (!win) return;
    win.style.display = minimize ? 'none' : '';
    win.style.zIndex = (showMinimizedApp.top = (showMinimizedApp.top || 10) + 1);
}

// The window's kept place and size (its style, which the maximized class overrides) and status, posted to the profile.
function postWindowProfile(win) {
    postDesktop('WriteWindowProfile[' + win.id.substring(7) + ',1,' + parseInt(win.style.top) + ',' + parseInt(win.style.left) + ','
        + parseInt(win.style.width) + ',' + parseInt(win.style.height) + ',' + (win.classList.contains('maximized') ? 1 : 0) + ']');
}

function toggleMaximized(win) {
    win.classList.toggle('maximized');
    postWindowProfile(win);
}

// Dragging a window by its title bar or a desktop shortcut moves it, and resizing a window (css resize) sizes it;
// on release the new place is kept in the profile. A shortcut that was moved does not open its app.
// (On the document, so that the elements an update-panel postback replaces need no handlers of their own.)
document.addEventListener('mousedown', function (e) {
    var win = e.target.closest ? e.target.closest('.window') : null;
    var target = e.target.closest ? e.target.closest('.desktopIcon') : null;
    if (!target && win && !win.classList.contains('maximized') && !e.target.closest('.windowButtons')) target = win;
    if (!target || e.button !== 0) return;
    var drag = !win || e.target.closest('.windowTitleBar');
    var start = { x: e.pageX, y: e.pageY, top: target.offsetTop, left: target.offsetLeft, width: target.style.width, height: target.style.height };
    var moved = false;
    function move(m) {
        if (!moved && Math.abs(m.pageX - start.x) + Math.abs(m.pageY - start.y) < 4) return;
        moved = true;
        target.style.top = Math.max(0, start.top + m.pageY - start.y) + 'px';
        target.style.left = Math.max(0, start.left + m.pageX - start.x) + 'px';
    }
    function release() {
        document.removeEventListener('mousemove', move);
        document.removeEventListener('mouseup', release);
        if (target.classList.contains('desktopIcon')) {
            if (moved) {
                postDesktop('WriteIconProfile[' + target.id.substring(5) + ',' + parseInt(target.style.top) + ',' + parseInt(target.style.left) + ']');
                var swallow = function (c) { c.stopPropagation(); };
                document.addEventListener('click', swallow, true);
                setTimeout(function () { document.removeEventListener('click', swallow, true); }, 0);
            }
        } else if (moved || target.style.width !== start.width || target.style.height !== start.height) {
            postWindowProfile(target);
        }
    }
    if (drag) {
        document.addEventListener('mousemove', move);
        e.preventDefault();
    }
    document.addEventListener('mouseup', release);
});

// Programs sub menu of the start menu: an item opens its app (the item's image carries the app id).
document.addEventListener('click', function (e) {
    var item = e.target.closest ? e.target.closest('#menuProgramsList li') : null;
    if (item && item.getElementsByTagName('img')[0]) postDesktop('RegisterWindow[' + item.getElementsByTagName('img')[0].id + ']');
});
