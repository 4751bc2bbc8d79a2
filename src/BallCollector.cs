using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BallCollector : MonoBehaviour
{
    public void FastCollectBall()
    {
        List<Ball> list = Singleton<BallList>.Instance.activeBalls;
        Debug.Log("total active balls : " + list.Count);
        for (int i = 0; i < list.Count; i++)
        {
            var ball = list[i];
            // A ball whose collider is already off is on its way from an earlier call.
            if (!ball.GetComponent<Collider2D>().enabled)
            {
                continue;
            }
            // The collider is off while tweening so the ball neither hits blocks nor collides with
            // this collector. Collect is called directly on arrival instead.
            ball.GetComponent<Collider2D>().enabled = false;
            ball.transform.DOMove(this.transform.position, 0.5f).OnComplete
                (
                    () =>
                    {
                    ball.GetComponent<CircleCollider2D>().enabled = true;
                        Collect(ball);
                    }
                );
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Assumes only balls reach this collider, since Collect needs a Ball.
        Ball collisonObject = other.gameObject.GetComponent<Ball>();
        Collect(collisonObject);
    }

    private void Collect(Ball ballCollect)
    {
        Singleton<BallList>.Instance.pool.Add(ballCollect);
        Singleton<BallList>.Instance.activeBalls.Remove(ballCollect);
        ballCollect.gameObject.SetActive(false);

        // The last ball back ends the turn. A new turn starts and the time scale returns to
        // normal. In Level mode the finished level is scored, and only a better star count is
        // saved.
        if (Singleton<BallList>.Instance.activeBalls.Count == 0)
        {
            Singleton<EventManager>.Instance.QueueEvent(new NewTurnEvent());
            Time.timeScale = 1.0f;
            if (Singleton<BlockManager>.Instance.gameMode.mode == Mode.Level)
            {
                if (Singleton<BlockManager>.Instance.isClearAllBlock() && Singleton<BlockSpawner>.Instance.isSpawnAllLineInLevel())
                {
                    var star = Singleton<BlockManager>.Instance.GetStarFinishLevel();
                    Singleton<EventManager>.Instance.QueueEvent(new FinishLevel(star));
                    if (star > SaveData.GetStarLevel(SaveData.GetCurrentLevel()))
                    {
                        SaveData.SetStarLevel(SaveData.GetCurrentLevel(), star);
                    }

                }
            }


        }
    }
}
