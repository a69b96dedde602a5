using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Heart bar: each child Image is a heart worth 2 life points (life counts half hearts).
/// SetMaxLife shows as many hearts as the maximum needs; SetLife shows each one full, half or empty.
/// </summary>
public class LifeItemContainer : MonoBehaviour
{
    public Sprite fullHeart;
    public Sprite halfHeart;
    public Sprite emptyHeart;

    List<Image> _hearts = new List<Image>();

    public void SetMaxLife(int maxLife)
    {
        _hearts.Clear();
        for (int i = 0; i < transform.childCount; ++i)
        {
            _hearts.Add(transform.GetChild(i).GetComponent<Image>());
        }

        int heartCount = (maxLife + 1) / 2;
        for (int i = 0; i < _hearts.Count; ++i)
        {
            _hearts[i].gameObject.SetActive(i < heartCount);
        }
    }

    public void SetLife(int life)
    {
        for (int i = 0; i < _hearts.Count; ++i)
        {
            int heartLife = life - i * 2;
            if (heartLife >= 2)
            {
                _hearts[i].sprite = fullHeart;
            }
            else if (heartLife == 1)
            {
                _hearts[i].sprite = halfHeart;
            }
            else
            {
                _hearts[i].sprite = emptyHeart;
            }
        }
    }
}
