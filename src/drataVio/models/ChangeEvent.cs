namespace drataVio.models
{
  /// <summary>
  /// 觀察者模式，model改變時ChangeEvent去送出去_changed事件
  /// type: 專注在發送事件的model物件，所以無法取得非本model的補充資訊，一般專門用於通知處理畫面元件用
  /// </summary>
  public abstract class ChangeEventSource<T> where T : ChangeEventSource<T>
  {
    public delegate void ChangeHandlerSimple();

    /// <summary>
    /// Static per closed generic type, so each model type T has its own handlers and instance.
    /// </summary>
    private static event ChangeHandlerSimple _changed;

    public static event ChangeHandlerSimple Changed
    {
      add
      {
        _changed += value;

        // A late subscriber is called at once when an initialized instance exists, so it still
        // sees the current state.
        if (instance != null && instance.version != -1)
        {
          value();
        }
      }
      remove { _changed -= value; }
    }

    /// <summary>
    /// 是否可能發出改變事件 (非null且已經初始化)
    /// </summary>
    /// <returns></returns>
    public static Models.Types CanFire()
    {
      if (instance == null || instance.version == -1)
      {
        return Models.Types.none;
      }

      return instance.type;
    }

    /// <summary>
    /// 用於更新instance，NOTE:instance事件不會發出
    /// </summary>
    /// <param name="now"></param>
    public static void MaybeUpdate(T now)
    {
      // Version -1 marks an uninitialized model, and such updates are ignored.
      if (now == null || now.version == -1)
      {
        return;
      }

      // 同一個frame更新兩次一定是error
      UnityEngine.Debug.Assert(!now.updated);

      // instance not assigned
      if (instance == null)
      {
        instance         = now;
        instance.updated = true;
        return;
      }

      // the version number of current model is newer than incoming now,
      // acknowledge current version but not set the updated flag
      if (now.version < instance.version && now.version != 0)
      {
        return;
      }

      // Reached when now is newer or equal, or has version 0, which replaces even a newer
      // instance.
      instance         = now;
      instance.updated = true;
    }

    /// <summary> 有更新就發出事件 </summary>
    public static Models.Types FireIfUpdated()
    {
      if (instance == null || instance.version == -1)
      {
        return Models.Types.none;
      }

      if (!instance.updated)
      {
        return Models.Types.none;
      }

      // Cleared before handlers run, so one update fires the event only once even if a handler
      // calls FireIfUpdated.
      instance.updated = false;

      if (_changed != null)
      {
        _changed();
      }

      return instance.type;
    }

    /// <summary> 強制發出事件，即使沒有觸發更新 </summary>
    public static Models.Types MaybeFire()
    {
      if (instance == null || instance.version == -1)
      {
        return Models.Types.none;
      }

      if (_changed != null)
      {
        _changed();
      }

      return instance.type;
    }

    /// <summary>
    /// instance of type T (after applied the change)
    /// </summary>
    public static T instance
    {
      get;
      protected set;
    }

    private          bool updated;
    abstract public  Models.Types type { get; }
    /// <summary> 版號，不一定是client端記錄的正確唯一版號，每次改變就+1 </summary>
    public           int                  version = -1;
  }
}
