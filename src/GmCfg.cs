/*
 * Holds two static values that any code can read or change; neither is saved.
 */
using UnityEngine;

public class GmCfg  {

    public static int bgpDelay = 300;//头像变灰延迟
    public static int disconnectTime; //游戏过程中断线重连倒数，为0表示cancel;

}
