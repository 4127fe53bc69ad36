/*
 * Converts between isometric world positions and flat screen positions, with height scaled by
 * Y_CORRECT (set once in the static constructor). World (2, 0, 1) maps to screen (1, 1.5), and
 * screenToIso maps (1, 1.5) back to (2, 0, 1). Height is not recovered, so the reverse always
 * yields y 0.
 */
using UnityEngine;

public class IsoUtils {
    public static float Y_CORRECT;

    static IsoUtils()
    {
        Y_CORRECT = Mathf.Cos(-0.523598767f) * Mathf.Sqrt(2f);
    }

    public static Vector3 isoToScreen(Vector3 pos){
		float screenposx = pos.x - pos.z;
		float screenposy = pos.y * Y_CORRECT + ((pos.x + pos.z) * 0.5f);
		return new Vector3(screenposx, screenposy, 0);
	}

	//对应的是网络地图  Y轴方向为走的方向
	public static Vector3 screenToIso(Vector3 point){
		float posx = point.y + point.x * 0.5f;
		float posy = 0;
		float posz = point.y - point.x * 0.5f;
		return new Vector3(posx, posy, posz);
	}

    //输出版

    public static void screenToIsoOut(Vector3 point,out Vector3 isoPos)
    {
        isoPos.x = point.y + point.x * 0.5f;
        isoPos.y = 0;
        isoPos.z = point.y - point.x * 0.5f;
    }

    public static void isoToScreenOut(Vector3 pos, out Vector3 screenPos)
    {
        screenPos.x = pos.x - pos.z;
        screenPos.y = pos.y * Y_CORRECT + ((pos.x + pos.z) * 0.5f);
        screenPos.z = 0;
    }
}
