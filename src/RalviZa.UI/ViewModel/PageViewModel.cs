/*
 * Base for page view models, giving a fixed application name and a page title that appends the
 * ScreenName saved at login when one exists.
 */
using RalviZa.Utiltiy;
using RalviZa.Entity;

namespace RalviZa.UI.ViewModel
{
    public abstract class PageViewModel : BaseViewModel
    {
        public PageViewModel()
        { 
        }

        public string ApplicationName
        {
            get
            {
                return "微饭";
            }
        }

        public virtual string PageName
        {
            get
            {
                // The setting is read on every evaluation; only a null value falls back to the
                // bare name.
                if (IsolatedStorageHelper.GetSetting("ScreenName") != null)
                {
                    return "微饭 " + IsolatedStorageHelper.GetSetting("ScreenName");
                }
                else
                {
                    return "微饭";
                }
            }
        }
    }
}
