// Stand-in for Unity UI (UnityEngine.EventSystems), not the product: the event system with the keyboard input module's job.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Keeps the selected object and, as the standalone input module does, turns keys into UI events
    /// for it: Return/KeypadEnter submit, Escape cancels, the arrow keys move. There is no pointer
    /// raycasting here, so no pointer is ever over a UI object.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        [SerializeField] private bool m_sendNavigationEvents = true;

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;
        private BaseEventData m_DummyData;

        /// <summary>
        /// The first enabled event system; setting an enabled one puts it first.
        /// </summary>
        public static EventSystem current
        {
            get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
            set
            {
                int index = s_EventSystems.IndexOf(value);
                if (index >= 0)
                {
                    s_EventSystems.RemoveAt(index);
                    s_EventSystems.Insert(0, value);
                }
            }
        }

        /// <summary>
        /// Host side (Host.Reset): forgets every event system.
        /// </summary>
        internal static void ResetCurrent()
        {
            s_EventSystems.Clear();
        }

        public bool sendNavigationEvents
        {
            get { return m_sendNavigationEvents; }
            set { m_sendNavigationEvents = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public bool alreadySelecting
        {
            get { return m_SelectionGuard; }
        }

        private BaseEventData baseEventDataCache
        {
            get
            {
                if (m_DummyData == null)
                    m_DummyData = new BaseEventData(this);
                return m_DummyData;
            }
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }

            m_SelectionGuard = true;
            if (selected == m_CurrentSelected)
            {
                m_SelectionGuard = false;
                return;
            }

            Execute<IDeselectHandler>(m_CurrentSelected, h => h.OnDeselect(pointer));
            m_CurrentSelected = selected;
            Execute<ISelectHandler>(m_CurrentSelected, h => h.OnSelect(pointer));
            m_SelectionGuard = false;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, baseEventDataCache);
        }

        /// <summary>
        /// Always false in this stub; Unity asks the current input module whether the pointer is
        /// over a UI object.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            return false;
        }
        protected override void OnEnable()
        {
            base.OnEnable();
            s_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            s_EventSystems.Remove(this);
            base.OnDisable();
        }

        /// <summary>
        /// Unity's Update ticks its input modules and lets the active one process; here the
        /// keyboard navigation runs inline and no pointer events are sent.
        /// </summary>
        protected virtual void Update()
        {
            if (current != this)
                return;

            if (!m_sendNavigationEvents)
                return;

            if (!SendMoveEventToSelectedObject())
                SendSubmitEventToSelectedObject();
        }

        /// <summary>
        /// Only a fresh arrow-key press counts here, so a held key moves once; Unity's standalone
        /// module reads the Horizontal and Vertical axes and repeats the move while they are held.
        /// </summary>
        private bool SendMoveEventToSelectedObject()
        {
            float x = 0f;
            float y = 0f;
            if (Input.GetKeyDown(KeyCode.RightArrow))
                x += 1f;
            if (Input.GetKeyDown(KeyCode.LeftArrow))
                x -= 1f;
            if (Input.GetKeyDown(KeyCode.UpArrow))
                y += 1f;
            if (Input.GetKeyDown(KeyCode.DownArrow))
                y -= 1f;
            if (x == 0f && y == 0f)
                return false;

            var axisEventData = new AxisEventData(this);
            axisEventData.moveVector = new Vector2(x, y);
            if (Mathf.Abs(x) > Mathf.Abs(y))
                axisEventData.moveDir = x > 0f ? MoveDirection.Right : MoveDirection.Left;
            else
                axisEventData.moveDir = y > 0f ? MoveDirection.Up : MoveDirection.Down;

            Execute<IMoveHandler>(m_CurrentSelected, h => h.OnMove(axisEventData));
            return axisEventData.used;
        }

        private bool SendSubmitEventToSelectedObject()
        {
            if (m_CurrentSelected == null)
                return false;

            var data = baseEventDataCache;
            data.Reset();
            // Fixed keys here, where Unity's module reads its Submit and Cancel input buttons.
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
                Execute<ISubmitHandler>(m_CurrentSelected, h => h.OnSubmit(data));
            if (Input.GetKeyDown(KeyCode.Escape))
                Execute<ICancelHandler>(m_CurrentSelected, h => h.OnCancel(data));
            return data.used;
        }

        /// <summary>
        /// Calls every active and enabled handler of type T on the target, as ExecuteEvents does;
        /// a handler that throws is logged and the others still run.
        /// </summary>
        private static bool Execute<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            if (target == null)
                return false;

            var handlers = new List<T>();
            foreach (var component in target.GetComponents<Component>())
            {
                var handler = component as T;
                if (handler == null)
                    continue;
                var behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled)
                    continue;
                handlers.Add(handler);
            }

            foreach (var handler in handlers)
            {
                try
                {
                    call(handler);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }
    }
}
