/*
 * Holds app-wide model state: trade prices, the group war schedule, the current happening and the
 * latest news time. As a ChangeEventSource<All> it is swapped in and announced through that base
 * class's static update and fire methods.
 */
using System;
using System.Collections.Generic;

namespace drataVio.models
{
  /// <summary>
  /// 用於全域性的提示，像是通知小紅點、gw開打前簡訊、是否有織星事件，可以收一個事件處理好
  /// </summary>
  public sealed class All : ChangeEventSource<All>
  {
    public override Models.Types type
    {
      get { return Models.Types.all; }
    }
    
    public Dictionary<string, double> tradePrices;
    
    public GroupWarSchedule groupWarSchedule;
    public Happening        happening;
    
    // 新聞資記錄最後一次有news的時間，有新聞時決定要不要show紅點跟icon動畫，地圖左下有個新聞按鈕也要依有無a news來show或hide
    public DateTime latestNews;

    /// <summary>
    /// A timed game event; each Is helper tests for one status value.
    /// </summary>
    public sealed class Happening
    {
      public int                             id;
      public string                          type;
      public types.Happening.Status          status;
      public DateTime                        dtEnd;

      public bool IsActive()
      {
        return status == types.Happening.Status.active;
      }

      public bool IsWarmup()
      {
        return status == types.Happening.Status.warmup;
      }

      public bool IsCooldown()
      {
        return status == types.Happening.Status.cooldown;
      }
    }

    public sealed class GroupWarSchedule
    {
      public DateTime dt;
      public bool     soon;
    }

    public bool NewsAvailable()
    {
      // True only when the latest news is in the past and under seven days old: news three days
      // old counts, news eight days old or dated in the future does not.
      return latestNews < App.ServerNow && latestNews.AddDays(7) > App.ServerNow;
    }
    
    public string FormatTradePrice(string resource)
    {
      // Each price is scaled by the user's sales boost and rounded per resource: two decimals for
      // amber, one for cloth and iron, none for silver; any other name throws.
      var salesBoostFactor = Models.user.GetSalesBoostFactor();
      switch (resource)
      {
        case "amber":
          return (tradePrices["amber"] * salesBoostFactor).ToString("N2");
        case "cloth":
          return (tradePrices["cloth"] * salesBoostFactor).ToString("N1");
        case "iron":
          return (tradePrices["iron"] * salesBoostFactor).ToString("N1");
        case "silver":
          return (tradePrices["silver"] * salesBoostFactor).ToString("N0");
        default:
          throw new ArgumentException("resource = " + resource);
      }
    }
  }
}
