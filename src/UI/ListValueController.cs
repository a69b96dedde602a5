/*
 * Keeps a current index into an IListModel and shows that entry's name in a ListValueView. It
 * listens to the view's previous and next events, works out the new index, raises onIndexChanged
 * and then refreshes the view. When the view does not loop, the first and last positions stop
 * movement and their arrows are tinted grey.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVAVIO;

namespace UI
{
    public class ListValueController
    {
        public delegate void OnIndexChanged(int index);
        public event OnIndexChanged onIndexChanged;

        IListModel _model;

        int _currentIndex;

        ListValueView _view;

        /// <summary>
        /// Unsubscribes from the old view first so one click does not move the index through two
        /// views.
        /// </summary>
        public void SetView(ListValueView view)
        {
            if (_view != null)
            {
                _view.onNext -= Next;
                _view.onPrevious -= Previous;
            }

            _view = view;

            if (_view != null)
            {
                _view.onNext += Next;
                _view.onPrevious += Previous;

                RefreshView();
            }
        }

        public void SetModel(IListModel model)
        {
            _model = model;

            RefreshView();
        }

        /// <summary>
        /// No range check; the index is used as given by GetName on the next refresh.
        /// </summary>
        public void SetIndex(int index)
        {
            _currentIndex = index;

            RefreshView();
        }

        void Next()
        {
            // Without looping, the last index stops movement: with 3 items, index 2 returns here.
            if (!_view.loop && _currentIndex == _model.GetCount() - 1)
            {
                return;
            }

            int index = IndexUtils.IncrementLoop(_currentIndex, _model.GetCount() - 1);

            // Listeners are told before SetIndex, so _currentIndex and the view still hold the old
            // value during the event.
            if (onIndexChanged != null)
            {
                onIndexChanged(index);
            }

            SetIndex(index);
        }

        void Previous()
        {
            if (!_view.loop && _currentIndex == 0)
            {
                return;
            }

            int index = IndexUtils.DecrementLoop(_currentIndex, _model.GetCount() - 1);

            if (onIndexChanged != null)
            {
                onIndexChanged(index);
            }

            SetIndex(index);
        }

        void RefreshView()
        {
            // Either side missing skips the refresh; setting the other later refreshes then.
            if (_view != null && _model != null)
            {
                _view.SetValue(_model.GetName(_currentIndex), true, true);

                // Looping views leave the arrow colors untouched.
                if (!_view.loop)
                {
                    Color previousColor = Color.white;
                    Color nextColor = Color.white;
                    Color clampedColor = Color.grey;

                    if (_currentIndex == 0)
                    {
                        previousColor = clampedColor;
                    }

                    if (_currentIndex == _model.GetCount() - 1)
                    {
                        nextColor = clampedColor;
                    }

                    _view.previousClickable.GetComponent<Image>().color = previousColor;
                    _view.nextClickable.GetComponent<Image>().color = nextColor;
                }
            }
        }
    }
}
