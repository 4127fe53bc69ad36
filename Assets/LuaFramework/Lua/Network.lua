-- Stands in for the game's script layer: receives the messages that no C# callback handles.
Network = {}

function Network.NetMsg(...)
    print("Network.NetMsg", ...)
end

return Network
