/*
 * Provides static helpers that widen the horizontal spread of loose parts on screens wider than
 * 4:3. The layout is computed once, from the screen size at first use.
 */
using UnityEngine;

public class InventorySpreader {
    static float maxX = -4;
    static float minX = -6.5f;
    static float xRange;

    static float usedMinX;
    static float usedXRange;

    static bool isWideScreen;

    static bool initComplete = false;

    static void Init() {
        if(!initComplete) {

            float targetAspect = 4f / 3f;
            float screenAspect = (float) Screen.width / (float) Screen.height;

            xRange = maxX - minX;

            if(screenAspect > targetAspect) {
                isWideScreen = true;
                // Worked example for a 16:9 screen: increment ≈ 1.333, so usedMinX ≈ -8.667 and
                // usedXRange ≈ 4.667, compared with xRange = 2.5.
                float increment = screenAspect / targetAspect;
                usedMinX = minX * increment;
                usedXRange = maxX - usedMinX;

            } else {
                isWideScreen = false;
            }

            initComplete = true;
        }
    }

    public static Vector3 GetSpreadPosition(Transform transform) {
        Init();
        if(isWideScreen) {
            Vector3 spreadPosition = transform.position;
            // An x is mapped by its distance from maxX. For example, on 16:9, x = -6.5 gives ratio
            // 1 and moves to about -8.667, while -5.25 gives 0.5 and moves to about -6.333; y and
            // z are kept.
            float ratio = (maxX - spreadPosition.x) / xRange;
            spreadPosition.x = maxX - ratio * usedXRange;
            return spreadPosition;
        } else {
            return transform.position;
        }
    }

    public static bool IsWideScreen() {
        Init();
        return isWideScreen;
    }
}
