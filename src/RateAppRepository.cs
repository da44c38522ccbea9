/*
 * Keeps three values in PlayerPrefs through the lazily created PersistentDataManager instance: an
 * event count, the day of the last remind-me-later and a never-ask-again flag, each stored under
 * the name of a private enum member.
 */
using System;


/**
 * Handles the shared pref and removes clutter from the RateApp script
 */
public class RateAppRepository : Singleton<RateAppRepository>
{

    public int EventCount
    {
        get{ return Singleton<PersistentDataManager>.Instance.GetInt(Keys.EVENT_COUNT.ToString()); }
        set {  Singleton<PersistentDataManager>.Instance.SaveInt (Keys.EVENT_COUNT.ToString(), value); }
    }

    public long LastRemindMeLaterDay
    {
        get
        {
            long lastDay = 0;
            String lastDayString = Singleton<PersistentDataManager>.Instance.GetString(Keys.LAST_REMIND_ME_LATER_DAY.ToString());
            // An empty string means nothing was saved, so the day reads as 0; the setter writes
            // long.ToString, which long.Parse reads back.
            if(lastDayString != String.Empty ) lastDay = long.Parse( lastDayString );
            return lastDay;
        }
        set{ Singleton<PersistentDataManager>.Instance.SaveString (Keys.LAST_REMIND_ME_LATER_DAY.ToString(), value.ToString()); }
    }

    public bool neverAskAgain
    {
        get
        {
            bool neverAskAgain = false;
            String neverAskAgainString = Singleton<PersistentDataManager>.Instance.GetString(Keys.NEVER_ASK_AGAIN.ToString());
            if (neverAskAgainString != String.Empty) neverAskAgain = bool.Parse(neverAskAgainString);
            return neverAskAgain;
        }
        set{Singleton<PersistentDataManager>.Instance.SaveString (Keys.NEVER_ASK_AGAIN.ToString(), value.ToString());}
    }

    /// <summary>
    /// ToString on a member gives its name, for example "EVENT_COUNT", so renaming a member leaves
    /// its stored value under the old key.
    /// </summary>
    private enum Keys
    {
        EVENT_COUNT,
        LAST_REMIND_ME_LATER_DAY,
        NEVER_ASK_AGAIN
    }
}
