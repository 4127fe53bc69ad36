-- Stands in for the game's script layer: the entry script; it loads the modules that C# calls by name.
require "LoginController"
require "Network"
require "NotifyPanel"
require "SDKProxy"

main = {}

function main.DebugServer(...)
    print("main.DebugServer", ...)
end

function main.ErrorQuit(...)
    print("main.ErrorQuit", ...)
end

function main.EscapeQuit(...)
    print("main.EscapeQuit", ...)
end

function main.OpenNotifyPanel(...)
    print("main.OpenNotifyPanel", ...)
end

function main.CloseNotifyPanel(...)
    print("main.CloseNotifyPanel", ...)
end

print("main")
