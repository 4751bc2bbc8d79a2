/*
 * Starts a timer when the object starts, then deactivates or destroys the object; Deactive hides
 * it at once.
 */
using System.Collections;
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float timeToDestroy;
    public bool isDeactive;
    IEnumerator auto;

    private void Start()
    {
        auto = Delay();
        StartCoroutine(auto);
    }

    private IEnumerator Delay()
    {
        // The wait counts scaled seconds, so it stalls while Time.timeScale is zero.
        yield return new WaitForSeconds(timeToDestroy);
        if (isDeactive)
            gameObject.SetActive(false);
        else
            Destroy(gameObject);
    }

    public void Deactive()
    {
        gameObject.SetActive(false);
    }
}
