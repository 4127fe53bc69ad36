-- Stands in for the game's script layer: the platform SDK messages that SDKCallback passes on.
SDKProxy = {}

function SDKProxy.AccountSetCallBack(...)
    print("SDKProxy.AccountSetCallBack", ...)
end

function SDKProxy.NotSDCard(...)
    print("SDKProxy.NotSDCard", ...)
end

function SDKProxy.NetWorkError(...)
    print("SDKProxy.NetWorkError", ...)
end

function SDKProxy.LoginComplete(...)
    print("SDKProxy.LoginComplete", ...)
end

function SDKProxy.LoginFailed(...)
    print("SDKProxy.LoginFailed", ...)
end

function SDKProxy.LogoutComplete(...)
    print("SDKProxy.LogoutComplete", ...)
end

function SDKProxy.OnForceUpdateLoading(...)
    print("SDKProxy.OnForceUpdateLoading", ...)
end

function SDKProxy.LoginError(...)
    print("SDKProxy.LoginError", ...)
end

function SDKProxy.LoginCancel(...)
    print("SDKProxy.LoginCancel", ...)
end

function SDKProxy.YVSDkInitSuccess(...)
    print("SDKProxy.YVSDkInitSuccess", ...)
end

function SDKProxy.YVSDkLoginSuccess(...)
    print("SDKProxy.YVSDkLoginSuccess", ...)
end

function SDKProxy.YVSDkVoiceMicSuc(...)
    print("SDKProxy.YVSDkVoiceMicSuc", ...)
end

function SDKProxy.YVSDkRealTimeVoiceMsgNotify(...)
    print("SDKProxy.YVSDkRealTimeVoiceMsgNotify", ...)
end

function SDKProxy.LocationChanged(...)
    print("SDKProxy.LocationChanged", ...)
end

function SDKProxy.GPSState(...)
    print("SDKProxy.GPSState", ...)
end

function SDKProxy.LocationState(...)
    print("SDKProxy.LocationState", ...)
end

function SDKProxy.SpeechUnAvailable(...)
    print("SDKProxy.SpeechUnAvailable", ...)
end

function SDKProxy.SpeechRecognizeResult(...)
    print("SDKProxy.SpeechRecognizeResult", ...)
end

function SDKProxy.SpeechVolumeChanged(...)
    print("SDKProxy.SpeechVolumeChanged", ...)
end

function SDKProxy.UploadVoiceSucc(...)
    print("SDKProxy.UploadVoiceSucc", ...)
end

function SDKProxy.UploadVoiceFail(...)
    print("SDKProxy.UploadVoiceFail", ...)
end

function SDKProxy.DownloadVoiceSucc(...)
    print("SDKProxy.DownloadVoiceSucc", ...)
end

function SDKProxy.DownloadVoiceFail(...)
    print("SDKProxy.DownloadVoiceFail", ...)
end

function SDKProxy.SpeechEndTalk(...)
    print("SDKProxy.SpeechEndTalk", ...)
end

function SDKProxy.PlayTalkComplete(...)
    print("SDKProxy.PlayTalkComplete", ...)
end

return SDKProxy
