/*
 * Drives an on-screen countdown bar: static setters start, extend or clear a timer, and the
 * component's Update shrinks the bar until the time runs out. The timer state and bar transform
 * are static, so the static calls act on whichever instance last ran Start. Each expiry outside
 * auto control is counted, and the second one switches the UI to auto control and calls
 * ClientAction.TuoGuan.
 */
using UnityEngine;




public class ShowDaojishi : uiControl {




    /// <summary>
    /// Assigned in Start; the static methods pass it to setVisible, so they depend on an instance
    /// having started.
    /// </summary>
    private static Transform prograssbar = null;
    private Transform tiao;
    private Vector3 tiaoScale;
    private Vector3 tiaoPos;
    private UILabel text;
    private UILabel textying;
    int currsecond=0;
    
    void Start() {
        prograssbar = this.transform;
        tiao = prograssbar.FindChild("tiao");
        tiaoScale = tiao.localScale;
        tiaoPos = tiao.localPosition;
        text = prograssbar.FindChild("Label").GetComponent<UILabel>();
        textying = prograssbar.FindChild("ziying").GetComponent<UILabel>();
        uiControl.setVisible(prograssbar, false);
    }
	// Update is called once per frame
    static int flg_daojishi = 0;
    static bool bStart = false;

    static float passTime = 0;
    static float expTime = 0;
   

    public static bool isAutoControl = false;
    /// <summary>
    /// Counts expiries that happen outside auto control; only SetAutoControl resets it.
    /// </summary>
    static int AutoCount = 0;

	void Update()
    {
        
        if (bStart && expTime > 0)
        {
            updatetiao(); 
            passTime += Time.deltaTime;
            if (passTime > expTime)
            {
                DaojishiOver();
                bStart = false;
            }
        }
	}

    void DaojishiOver()
    {
        if (isAutoControl == false)
        {
            AutoCount++;
            // The second counted expiry triggers auto control; the first only clears the bar.
            if (AutoCount > 1)
            {
                UIManage.instance.SetAutoControl();
                isAutoControl = true;
                ClientAction.TuoGuan();
            }
        }
        ClearDaojishi();
    }
    public static void SetAutoControl(bool val)
    {
        isAutoControl = val;
        AutoCount = 0;
    }
    public static void SetDaojishi(int oper)
    {
      switch(oper){
          case 1:
              {
                  passTime = 0;
                  expTime = 15;
                  break;
              }
          case 2:
              {
                  passTime = 0;
                  expTime = 15;
                  break;
              }
          case 3:
              {
                  passTime = 0;
                  expTime = 10;
                  break;
              }
          case 4:
              {
                  passTime = 0;
                  expTime = 10;
                  break;
              }
          case 5:
              {
                  // Extends the running timer by 5 seconds without resetting the elapsed time.
                  expTime += 5;                     
                  break;
              }
          case 10:
              {
                  passTime = 0;
                  expTime = 8;
                  break;
              }
          default:
              {
                  // Unknown codes stop the timer but leave the bar's visibility unchanged.
                  bStart = false;
                  return;
              }
      }
      // In auto control, every accepted code, including the extension, becomes a fresh 2-second
      // countdown.
      if (isAutoControl == true) {
          passTime = 0;
          expTime = 2;
      }
      uiControl.setVisible(prograssbar, true);
      flg_daojishi = oper;
      bStart = true;
      UISysTime.ShowTime(false);
    }
    public static void SetDaojishiVal(int val)
    {
       
        UISysTime.ShowTime(false);
        passTime = 0;
        expTime = val;
        uiControl.setVisible(prograssbar, true);
        bStart = true;
    }
    public static void ClearDaojishi()
    {
        passTime = 0;
        bStart = false;
        uiControl.setVisible(prograssbar, false);
        UISysTime.ShowTime(true);
    }
    private void updatetiao()
    {
        if (prograssbar != null)
        {
            float process = passTime / expTime;
            // Mathf.Lerp clamps its factor to 0..1, so the width goes from full to 0 and stays at
            // 0 after overrun.
            float newX = Mathf.Lerp(tiaoScale.x, 0, process);
            tiao.localScale = new Vector3(newX,tiaoScale.y,tiaoScale.z);   
            // Offsets the position by half the scale lost, so when scale and position share units
            // the bar shrinks toward one end rather than its centre.
            tiao.localPosition = tiaoPos + (tiaoScale - tiao.localScale) / 2;           
            // Rounds the remaining time up for display: 15 - 0.3 + 0.99 gives 15, and 15 - 14.05 +
            // 0.99 gives 1.
            int currsec =(int) (expTime - passTime+0.99f);
            if (currsec != currsecond)
            {
                currsecond = currsec;
                text.text = currsec.ToString();
                // Under 6 seconds both labels show in warning colours and the animation replays
                // each second; otherwise both labels are hidden.
                if (currsecond < 6)
                {
                    textying.enabled = true;
                    text.enabled = true;
                    textying.text = currsec.ToString();
                    animation.Play();
                    text.bColor = new Color32(255, 198, 0, 255);
                    text.eColor = new Color32(188, 0, 0, 255);
                }
                else
                {
                    textying.enabled = false;
                    text.enabled = false;
                }
            }
        }
    }
}
