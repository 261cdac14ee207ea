/// <summary>
/// Three init overloads, for an int, a string or a float value.
/// </summary>
public interface SettingsGUIReceiver {
	void init(int intValue);
	void init(string stringValue);
	void init(float floatValue);
}
