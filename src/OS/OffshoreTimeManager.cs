/*
 * Keeps one persistent instance across scene loads, destroying any duplicate. While the game is
 * playing, it turns elapsed game time into whole months.
 */
using UnityEngine;
using ZENROZA;
using TMPro;

namespace OS
{
  public class OffshoreTimeManager : GameTimeManager
  {

    public int MonthsElapsed;



    GameMechanicsParams gmp;

    public static OffshoreTimeManager I;

    void Awake()
    {
      if (I == null)
      {
        I = this;
        InjectedReferrableInstance = I;
        DontDestroyOnLoad(transform.gameObject);
      }
      else
      {
        Destroy(gameObject);
      }
    }

    // Update is called once per frame
    public override void OnUpdate()
    {
      if (gmp == null)
      {
        gmp = OffshoreSafetyManager.I.GameMechanicsParams;
      }
      if (OffshoreSafetyManager.I.IsPlaying())
      {
        // The cast truncates: for example, 95 seconds at 30 seconds per month gives 3.
        this.MonthsElapsed = (int)(OffshoreTimeManager.GameElapsedTime / gmp.PlaySecondsThatMakeAMonth());
      }

    }

  }

}
