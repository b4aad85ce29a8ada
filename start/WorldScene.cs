using UnityEngine;
using static SceneKit;

/// <summary>
/// The world map: six world pages and the store-app page, 1250 apart, with page dots.
/// </summary>
public static class WorldScene
{
    public static void Build()
    {
        WorldHandler world = Add<WorldHandler>("WorldHandler");
        world.Anchor = Panel("Anchor", world.gameObject, 0f);
        Button("btn_Back", world.Anchor, world.btn_Back_Click);
        world.panel = Panel("panel", world.Anchor, 1f);
        world.center = Add<UICenterOnChild>("center", world.panel);
        world.ListWorlds = new GameObject[6];
        for (int i = 0; i <= 6; i++)
        {
            // A page and its button are both named by the page's index: the page for the centring
            // and the page dots, the button for btn_World_Click.
            GameObject page = Obj(i.ToString(), world.center.gameObject);
            page.transform.localPosition = new Vector3(1250 * i, 0, 0);
            UIButton button = Button(i.ToString(), page, world.btn_World_Click);
            if (i == 6)
            {
                Label("title", page, "More games");
                continue;
            }
            button.enabled = false;
            Label("title", page, "World " + (i + 1));
            GameObject stars = Obj("stars", page);
            Label("lbl_Stars", stars, "0");
            stars.SetActive(false);
            Sprite("lock", page, "lock");
            world.ListWorlds[i] = page;
        }
        GameObject dots = Obj("dots", world.Anchor);
        world.ListSprite = Many("dot", dots, 7, (n, p) => Sprite(n, p, "cb1"));
    }
}
