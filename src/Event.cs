public class Event {
	private string type;
	private object data;

	public Event(string type, object data)
	{
		this.type = type;
		this.data = data;
	}

	public string Type
	{
		get{ return type; }
	}

	public object Data
	{
		get{ return data; }
	}
}

public class MouseEvent : Event {
	public const string MOUSE_DOWN = "mouseDown";
	public const string MOUSE_MOVE = "mouseMove";
	public const string MOUSE_UP = "mouseUp";
	public const string MOUSE_EXIT = "mouseExit";

	public MouseEvent(string type, object data) : base(type, data)
	{
	}
}

public class GameEvent : Event {
	public const string START_GAME = "startGame";
	public const string PAUSE_GAME = "pauseGame";
	public const string RESUME_GAME = "resumeGame";
	public const string GAME_FINISHED = "gameFinished";

	public GameEvent(string type) : base(type, null)
	{
	}
}
