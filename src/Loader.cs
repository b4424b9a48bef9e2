/// <summary>
/// Names shared by the scene setup: the object in the Game scene that holds the match script
/// (FootballScene) is named SCENE_MANAGER_NAME.
/// </summary>
public static class Loader
{
	public const string SCENE_MANAGER_NAME = "SceneManager";
}
