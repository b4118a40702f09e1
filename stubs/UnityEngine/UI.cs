// Stand-in for Unity's UI, UnityEvent, EventSystem (with a keyboard input module) and SceneManager.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;

        public virtual void Select()
        {
            EventSystem.current?.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();

        public void OnSubmit(BaseEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
            {
                onClick.Invoke();
            }
        }

        // A clone keeps the listeners the original had, in a list of its own.
        internal override void OnCloned()
        {
            var e = new ButtonClickedEvent();
            e.calls.AddRange(onClick.calls);
            onClick = e;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public interface ISubmitHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    // One per scene, made by the engine when the scene loads.
    public class EventSystem
    {
        public static EventSystem current { get; internal set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            // Unlike Unity, which logs an error and ignores a call made while a selection change
            // is still running, this stub has no guard, so an OnSelect or OnDeselect handler that
            // selects again nests a second change inside the first.
            if (ReferenceEquals(selected, currentSelectedGameObject))
            {
                return;
            }
            var data = new BaseEventData();
            GameObject old = currentSelectedGameObject;
            if (old != null)
            {
                foreach (IDeselectHandler h in Handlers<IDeselectHandler>(old))
                {
                    Call(() => h.OnDeselect(data));
                }
            }
            currentSelectedGameObject = selected;
            if (selected != null)
            {
                foreach (ISelectHandler h in Handlers<ISelectHandler>(selected))
                {
                    Call(() => h.OnSelect(data));
                }
            }
            EngineLoop.SelectionChanged?.Invoke(selected);
        }

        static T[] Handlers<T>(GameObject g)
        {
            return g.components.Where(c => c is T && (c is not Behaviour b || b.isActiveAndEnabled)).Cast<T>().ToArray();
        }

        static void Call(System.Action a)
        {
            try
            {
                a();
            }
            catch (System.Exception ex)
            {
                EngineLoop.LogException(ex);
            }
        }

        // The input module: arrows move the selection, Submit calls the submit handlers.
        internal void Process()
        {
            GameObject sel = currentSelectedGameObject;
            if (sel == null)
            {
                return;
            }
            int step = Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.LeftArrow) ? -1
                : Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.RightArrow) ? 1 : 0;
            if (step != 0)
            {
                Canvas canvas = sel.GetComponentInParent<Canvas>();
                // Arrows here step through the active selectables in scene order under the
                // selected object's canvas and stop at either end; Unity's input module instead
                // picks a neighbour by screen position or by each Selectable's navigation
                // settings.
                var list = EngineLoop.SceneObjects().Where(g => g.activeInHierarchy && g.GetComponentInParent<Canvas>() == canvas)
                    .Select(g => g.GetComponent<Selectable>())
                    .Where(s => s != null && s.enabled && (s.interactable || s.gameObject == sel) && !UnderDisabledCanvas(s.gameObject))
                    .Select(s => s.gameObject).ToList();
                int i = list.IndexOf(sel);
                if (i >= 0 && i + step >= 0 && i + step < list.Count)
                {
                    SetSelectedGameObject(list[i + step]);
                    sel = list[i + step];
                }
            }
            if (Input.GetButtonDown("Submit"))
            {
                var data = new BaseEventData();
                foreach (ISubmitHandler h in Handlers<ISubmitHandler>(sel))
                {
                    Call(() => h.OnSubmit(data));
                }
            }
        }

        static bool UnderDisabledCanvas(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                Canvas c = t.gameObject.GetComponent<Canvas>();
                if (c != null && !c.enabled)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is replaced at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            EngineLoop.RequestScene(sceneName);
        }
    }
}
