using UnityEngine;
using static SceneKit;

/// <summary>
/// The play scene: GameManager with its board, the store and the booster bar.
/// </summary>
public static class PlayScene
{
    public static void Build()
    {
        GameManager game = Add<GameManager>("GameManager");
        game.gameObject.AddComponent<UtilityProcess>().enabled = false;
        game.Anchor = Panel("Anchor", game.gameObject, 0f);
        Fill(game);
        StoreKit.Build(game.Anchor);
    }
}
