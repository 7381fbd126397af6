/*
 * Drives the table indicators: a two-digit counter drawn by shifting texture offsets, four
 * direction labels with one marked seat, and a blinking highlight for the seat currently acting.
 * ShowOper picks the highlighted seat and Update toggles that seat's renderer on and off. endAni
 * stops the blinking and hides the counter and all highlights.
 */
using UnityEngine;

public class DeskShowZhuang : MonoBehaviour
{
    public Renderer[] obj_fangxiang;//3 , 2, 1, 4
    public Renderer[] ren_color;
    public Mesh[] mesh_fangxiang;
    public Renderer[] ren_fangxiang;
    public Renderer[] num_rect;
    private float passTime = 0;

    private float fcol = 0.4f;
    private float tcol = 1f;
    private int currIdx = -1;

    /// <summary>
    /// Horizontal texture offsets indexed by digit value 0 to 9.
    /// </summary>
    private float[] offset = new float[] { 0.878f, 0f, 0.094f, 0.195f, 0.29f, 0.387f, 0.485f, 0.59f, 0.683f, 0.781f };
    public DeskShowZhuang()
    {
    }

    /// <summary>
    /// Values outside 1 to 99 hide both digits. Example: 37 gives tens 3 and units 7, so
    /// num_rect[0] uses offset[3] and num_rect[1] uses offset[7]; 5 shows a tens digit of 0.
    /// </summary>
    public void SetLeftNum(int num)
    {
        if (num < 1 || num > 99)
        {
            num_rect[0].enabled = false;
            num_rect[1].enabled = false;
            return;
        }
        else
        {
            if (!num_rect[0].enabled)
            {
                num_rect[0].enabled = true;
                num_rect[1].enabled = true;
            }
        }
        int units = num % 10;
        int tens = num / 10;
        num_rect[0].material.mainTextureOffset = new Vector2(offset[tens], 0);
        num_rect[1].material.mainTextureOffset = new Vector2(offset[units], 0);
    }

    public void ShowZhuang(int mySeatID, int zhuangidx)
    {
    }

    public void SetFangXiang(string[] ds, int zhuangidx)
    {
        // Entries stay 0 when ds has three or fewer items or holds an unrecognised label, so that
        // slot shows the first mesh.
        int[] showidx = new int[4];//东0 南1 西2 北3
        if (ds.Length > 3)
        {
            for (int i = 0; i < ds.Length; ++i)
            {
                switch (ds[i])
                {
                    case "东"://东0 南1 西2 北3
                        showidx[i] = 0;
                        break;
                    case "南":
                        showidx[i] = 1;
                        break;
                    case "西":
                        showidx[i] = 2;
                        break;
                    case "北":
                        showidx[i] = 3;
                        break;
                }
            }
        }
        for (int i = 0; i < 4; ++i)
        {
            ren_fangxiang[i].GetComponent<MeshFilter>().mesh = mesh_fangxiang[showidx[i]];
        }
        for (int i = 0; i < 4; ++i)
        {
            obj_fangxiang[i].enabled = false;
        }
        // zhuangidx must be 0 to 3.
        obj_fangxiang[zhuangidx].enabled = true;
    }

    public void ShowOper(int idx, int oper)
    {
        for (int i = 0; i < 4; ++i)
        {
            ren_color[i].enabled = false;
        }
        ren_color[idx].enabled = true;
        // The blink phase restarts only when the seat changes, so repeated calls for the same seat
        // keep the current rhythm.
        if (idx != currIdx)
        {
            currIdx = idx;

            passTime = 0f;
            tcol = 1f;
            fcol = 0f;
        }

        //倒数时间
        if (idx == 0)
        {
            // Only seat index 0 drives the countdown.
            ShowDaojishi.SetDaojishi(oper);
        }
    }

    public void endAni()
    {
        currIdx = -1;
        num_rect[0].enabled = false;
        num_rect[1].enabled = false;
        for (int i = 0; i < 4; ++i)
        {
            ren_color[i].enabled = false;
        }
    }

    void Update()
    {
        if (currIdx > -1)
        {
            // At 1.6 units per second, the highlight toggles every 0.625 s.
            passTime += Time.deltaTime * 1.6f;
            if (passTime > 1.0f)
            {
                float tmp = tcol;
                tcol = fcol;
                fcol = tmp;
                passTime = 0;
                bool bVisible = ren_color[currIdx].enabled;
                ren_color[currIdx].enabled = !bVisible;
            }
        }
    }
}
