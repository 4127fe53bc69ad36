-- Stands in for the game's script layer: the notice panel that the SDK callbacks show.
NotifyPanel = {}

function NotifyPanel.ShowMiddleAutoClose(...)
    print("NotifyPanel.ShowMiddleAutoClose", ...)
end

return NotifyPanel
