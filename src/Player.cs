// What the HUD drives on GameController.GetPlayer(); carController is it.
public interface Player {
	bool UpGear { get; set; }
	void updateMotor(float dm, bool touchEnd);
	void updateBreak(bool db);
	void stopAutoGear();
	void startAutoMotorUpdate();
	void stopAutoMotorUpdate();
}
