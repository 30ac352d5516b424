/// <summary>
/// Contract a panel meets so callers can open, close, fade and query its state.
/// </summary>
public interface Ingame_Panel_Interface 
{
	string Name ();
	void openPopup ();
	void open ();
	void close ();
	float getAlpha ();
	void onfinishedFadeOut ();
	bool IsOpened ();
	bool IsFading ();
	bool IsClosable ();
	bool IsStaticPanel ();
	bool IsBlockBackEvent ();
}
