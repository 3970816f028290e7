// Stand-in for the Unity UI Extensions package's HorizontalScrollSnap: pages are children of
// this transform, and going to a page records it and raises the page-changed event.
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public class SelectionPageChangedEvent : UnityEvent<int> { }

        public SelectionPageChangedEvent OnSelectionPageChangedEvent = new SelectionPageChangedEvent();

        public int CurrentPage { get; private set; }

        public void AddChild(GameObject page)
        {
            page.transform.SetParent(transform, false);
        }

        public void GoToScreen(int n)
        {
            CurrentPage = n;
            OnSelectionPageChangedEvent.Invoke(n);
        }
    }
}
