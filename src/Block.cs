/*
 * A numbered block loses one point per collision and is removed and deactivated at zero. Its
 * sprite and font size come from the point value.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Block : MonoBehaviour
{
    public int positionInLine = 0;
    public int point = 0;
    public Color color;
    public SpriteRenderer _renderer;
    public TextMeshPro text;
    public DOTweenAnimation _animation;
    private const string collisionSound = "BlockCollisionSound2";

    void OnEnable()
    {
        _animation.DOPlay();
        // Multiplies the current scale, so every enable applies scaleRatio again on top of the
        // earlier scale.
        this.transform.localScale = this.transform.localScale * Singleton<BlockSpawner>.Instance.scaleRatio;
    }

    void Start()
    {
        if (point == 0)
        {
            // The integer Random.Range excludes its upper bound, so unset blocks get 1 to 20.
            point = Random.Range(1, 21);
        }
        SetPoint(point);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        point--;
        SetPoint(point);
        Singleton<EventManager>.Instance.QueueEvent(new CollisionBlockEvent());

        if (point == 0)
        {
            Singleton<BlockManager>.Instance.RemoveBlock(gameObject);
            gameObject.SetActive(false);
        }
        if (SaveData.IsSoundOn())
        {
            SoundManager.PlaySFX(collisionSound);
        }
    }

    public void SetPoint(int _point)
    {
        point = _point;
        text.text = string.Empty + point;
        _renderer.sprite = Singleton<BlockManager>.Instance.GetSpriteByPoint(_point);
        // Values of 100 and up use the smaller font: 99 gets 55 and 100 gets 43.
        if (point < 100)
        {
            text.fontSize = 55;
        }
        else
        {
            text.fontSize = 43;
        }
    }

}
