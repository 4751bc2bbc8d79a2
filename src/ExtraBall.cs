/*
 * A pickup that queues an extra-ball event when anything enters its trigger, then leaves
 * BlockManager, plays a sound and deactivates.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExtraBall : MonoBehaviour
{
    public int positionInLine = 0;

    void OnTriggerEnter2D(Collider2D other)
    {
        Singleton<EventManager>.Instance.QueueEvent(new GetExtraBallEvent());
        Singleton<BlockManager>.Instance.RemoveBlock(gameObject);
        SoundManager.PlaySFX("ting");
        gameObject.SetActive(false);
    }
}
