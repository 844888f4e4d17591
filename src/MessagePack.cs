public enum MessageKey :int
{
	BONUS = 0,
	COMBO,
	POINT_LOST,
	OFF_TRACK,
	WRONG_WAY
}

// Rising: a message needs equal or higher priority to replace the current one.
public enum MessagePriority :int
{
	Priority1 = 1,
	Priority2,
	Priority3,
	Priority4,
	Priority5,
	Priority6
}

public class MessagePack {
	public MessageKey msgKey;
	public string msgToShow;
	public MessagePriority msgPriority;
	public float msgDisplayTime;
	public bool msgAutoUpdate;
	public bool msgAutoClear;
}
