/// <summary>
/// Base of the events that EventManager queues and delivers to the listeners of their type.
/// </summary>
public class GameEvent
{
}

public class GemChangeEvent : GameEvent
{
}

public class NewTurnEvent : GameEvent
{
}

public class FinishLevel : GameEvent
{
    public int star;

    public FinishLevel(int star)
    {
        this.star = star;
    }
}

public class CollisionBlockEvent : GameEvent
{
}

public class GameOverEvent : GameEvent
{
}

/// <summary>
/// The board is one row from the deadline.
/// </summary>
public class CloseGameOverEvent : GameEvent
{
}

public class ShootBallEvent : GameEvent
{
}

public class ChangeSettingEvent : GameEvent
{
}

public class SkinChangeEvent : GameEvent
{
}

public class FinishSpawnBallEvent : GameEvent
{
}

public class SpawnBallEvent : GameEvent
{
}

public class GetExtraBallEvent : GameEvent
{
}
