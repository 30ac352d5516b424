/*
 * 	게임 모드 컨텐츠에 필요한 인터페이스
 */

public interface Content_GameMode
{
	/// <summary>
	/// Inits the specified baseClass and _mutiDeco.
	/// </summary>
	/// <param name="baseClass">Base class.</param>
	/// <param name="_mutiDeco">Multi deco.</param>
	void Init(Lobby_Content_GameMode baseClass, Decorator_GameMode.MultiDeco _mutiDeco);
}
