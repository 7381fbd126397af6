/*
 * Tracks touches on hand tiles each frame. It raycasts from handsCamera at the first touch to find
 * a Majiang, then reports touch start, hover changes and release to MJGame. Transitions are found
 * by comparing the touch count and the hit tile with the previous frame. Nothing happens while
 * gamescene_type is below 2.
 */
using UnityEngine;

public class HandsPaiTouch : MonoBehaviour {
    public MJGame mjgame;
    public Camera handsCamera;
    int lastTouchCount;
    int currTouchCount;
    Majiang lastMajiang;
    Majiang currMajiang;

    // 开启出牌触摸 
    private bool flg_canClick = false;

    void Update()
    {
        if (GameManage.gamescene_type < 2)
        {
            return;
        }
        currTouchCount = Input.touchCount;
        if (lastTouchCount == 0 && currTouchCount > 0)
        {
            //begin touch
            currMajiang = GetTouchMajiang();
             // The return value is kept in flg_canClick.
             flg_canClick = mjgame.TouchMouseIn(currMajiang);
        }
        else if (lastTouchCount > 0 && currTouchCount == 0)
        {
            //end touch
            if (lastMajiang != null && currMajiang != null)
            {
                mjgame.Majiang_MajiangMouseOut(currMajiang);
            }
        }
        else if (currTouchCount > 0)
        {
            //moving touch
            currMajiang = GetTouchMajiang();
            // When the finger moves to another tile or off all tiles, the old tile gets its
            // mouse-out before the new tile's mouse-in.
            if (currMajiang != lastMajiang && lastMajiang != null)
            {
                mjgame.Majiang_MajiangMouseOut(lastMajiang);
            }
            if (currMajiang != null)
            {
                mjgame.Majiang_MajiangMouseIn(currMajiang);
            }
        }
        else
        {
            // no toutch
            currMajiang = null;
        }
        // Must run on every processed frame so the next frame can detect start and end. The early
        // return skips it.
        lastTouchCount = currTouchCount;
        lastMajiang = currMajiang;
    }

    /// <summary>
    /// Returns null when nothing is hit, when the collider has no Majiang, or on any exception, for
    /// example when there is no touch.
    /// </summary>
    Majiang GetTouchMajiang()
    {
        try
        {
            Ray ray = handsCamera.ScreenPointToRay(Input.touches[0].position);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                return hit.collider.GetComponent<Majiang>();
            }
        }
        catch { }
        return null;
    }
}
