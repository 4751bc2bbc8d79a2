/*
 * Holds the per-turn ball count and fires that many balls from spawnPosition, reusing pooled balls
 * before instantiating new ones. It is driven by EventManager events: a shoot event starts the
 * spawn coroutine, extra-ball events raise the count, and setting or skin events reload the
 * selected player. The static isSpawning is true while the coroutine runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BallSpawner : Singleton<BallSpawner>
{
    public static bool isSpawning = false;
    public int numberOfBalls = 10;
    public Transform spawnPosition;
    public Text ballCountText;
    [SerializeField] GameObject ball;
    [SerializeField] PlayerList playerList;
    [SerializeField] PlayerSetting playerSelected;
    void Start()
    {
        // The saved selection indexes playerList.list. The chosen player supplies the ball colour,
        // speed bonus and ball bonus.
        playerSelected = playerList.list[SaveData.GetItemSelected()];
        Singleton<EventManager>.Instance.AddListener<ShootBallEvent>(ShootBalls);
        Singleton<EventManager>.Instance.AddListener<GetExtraBallEvent>(AddMoreBall);
        Singleton<EventManager>.Instance.AddListener<ChangeSettingEvent>(ChangeSetting);
        Singleton<EventManager>.Instance.AddListener<SkinChangeEvent>(ChangeSkinBall);

        // Tinting the prefab colours later instances. Balls that already exist are recoloured in
        // ChangeSkinBall.
        ball.GetComponent<SpriteRenderer>().color = playerSelected.ballColor;
        isSpawning = false;
        UpdateBallText();
    }

    public void ChangeSkinBall(SkinChangeEvent _event)
    {
        playerSelected = playerList.list[SaveData.GetItemSelected()];
        for (int i = 0; i < Singleton<BallList>.Instance.activeBalls.Count; i++)
        {
            Singleton<BallList>.Instance.activeBalls[i].GetComponent<SpriteRenderer>().color = playerSelected.ballColor;
        }

        for (int i = 0; i < Singleton<BallList>.Instance.pool.Count; i++)
        {
            Singleton<BallList>.Instance.pool[i].GetComponent<SpriteRenderer>().color = playerSelected.ballColor;
        }
        ball.GetComponent<SpriteRenderer>().color = playerSelected.ballColor;
    }

    public void ShootBalls(ShootBallEvent _event)
    {
        // Ignored while any ball is still active, so a new volley starts only after every ball has
        // been collected.
        if (Singleton<BallList>.Instance.activeBalls.Count > 0)
        { 
            return;
        }
        StartCoroutine(DelaySpawnBalls());
    }

    public void ChangeSetting(ChangeSettingEvent _event)
    {
        playerSelected = playerList.list[SaveData.GetItemSelected()];
    }
    IEnumerator DelaySpawnBalls()
    {
        int count = 0;
        isSpawning = true;
        // The count is copied here, so balls added during a volley only apply to the next shot.
        int balls = numberOfBalls;

        while (count < balls)
        {
            Ball newBall = CreateNewBall();
            newBall.gameObject.SetActive(true);
            newBall.transform.position = spawnPosition.position;
            // Ball.Shoot multiplies its speed by one plus this bonus.
            newBall.SetSpeed(playerSelected.ballSpeedBonus);
            newBall.Shoot();
            Singleton<EventManager>.Instance.QueueEvent(new SpawnBallEvent());

            Singleton<BallList>.Instance.activeBalls.Add(newBall);
            count++;
            // Balls leave 0.1 scaled seconds apart: with 10 balls the last one fires at about 0.9
            // s, and FinishSpawnBallEvent follows about 0.1 s later.
            yield return new WaitForSeconds(0.1f);
        }
        Singleton<EventManager>.Instance.QueueEvent(new FinishSpawnBallEvent());
        isSpawning = false;
    }

    Ball CreateNewBall()
    {
        if (Singleton<BallList>.Instance.pool.Count > 0)
        {
            // Takes the first pooled ball; anything pooled is reused before a new instance is
            // made.
            Ball newBall = Singleton<BallList>.Instance.pool[0];
            Singleton<BallList>.Instance.pool.Remove(newBall);
            return newBall;
        }

        return Instantiate(ball).GetComponent<Ball>();
    }

    public void AddMoreBall(GetExtraBallEvent _event)
    {
        // Example: with ballBonus 2, each extra-ball pickup adds 3 balls.
        numberOfBalls += 1 + playerSelected.ballBonus;
        UpdateBallText();
    }

    /// <summary>
    /// Adds exactly the given number, with no player bonus; the ad reward uses this overload.
    /// </summary>
    public void AddMoreBall(int ball)
    {
        numberOfBalls += ball;
        UpdateBallText();
    }

    public void UpdateBallText()
    {
        ballCountText.text = "Total Balls : " + numberOfBalls;
    }
}
