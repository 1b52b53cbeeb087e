/*
 * Asks LoaderManager to load "Game" when this director initializes.
 */
using SelvaTec.Component.Loader;

public class GameChangeDirector : DirectorBase
{
    protected override void InitDirector()
    {
        LoaderManager.Instance.Loading("Game");
    }
}
