-- Stands in for the game's script layer: the login functions that LoginControl calls.
LoginController = {}

function LoginController.BeginLogin(...)
    print("LoginController.BeginLogin", ...)
end

function LoginController.RetryContentTimes(...)
    print("LoginController.RetryContentTimes", ...)
end

function LoginController.NetConnetFail(...)
    print("LoginController.NetConnetFail", ...)
end

function LoginController.CannotConnet(...)
    print("LoginController.CannotConnet", ...)
end

function LoginController.RetryContentFalse(...)
    print("LoginController.RetryContentFalse", ...)
end

return LoginController
