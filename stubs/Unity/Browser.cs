// Stands in for the embedded web browser: it renders no page; it keeps its size and its new-window handler, and hands the page's new windows to it.
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public interface INewWindowHandler
    {
        Browser CreateBrowser(Browser parent);
    }

    public class Browser : MonoBehaviour
    {
        public enum NewWindowAction { NewBrowser }

        INewWindowHandler newWindowHandler;
        public object UIHandler;
        public int width, height;

        public void SetNewWindowHandler(NewWindowAction action, INewWindowHandler handler) => newWindowHandler = handler;

        public void Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // The page opens a new window.
        public Browser OpenNewWindow() => newWindowHandler?.CreateBrowser(this);
    }
}
