/*
 * Sets up one level-select tile from map_player. An unlocked level gets its own background, a
 * click handler and three star sprites lit up to its Stars count. The title always shows Name. A
 * click plays a sound, stores map_player in GameState.currentPlayer and requests the leaderboard
 * "A_L_" plus the level number, passing "10".
 */
using UnityEngine;

public class level : MonoBehaviour

{

        public ModelUser top_user;
        public UISprite BG;
        public UILabel lbl_title;
        public UILabel lbl_owner;
        public UISprite[] ListStar;
        public UI2DSprite owner_avatar;
        public Player map_player = new Player();
        int lvshow;
        public level()
    {
        
    }
    void Start()
    {
        // A locked level keeps its default background, gets no click handler and leaves its stars
        // unchanged.
        if (!map_player.Locked)
        {
            BG.spriteName = "BG_Level_fc";

            BG.GetComponent<UIButton>().enabled =true;
            
            // EventDelegate.Set replaces any handlers already on onClick instead of adding to
            // them.
            EventDelegate.Set(BG.GetComponent<UIButton>().onClick , OnClick);

            // ListStar needs at least three sprites; with Stars = 2 the result is on, on, off.
            for (int i = 0; i < 3; i++)
            {
                ListStar[i].enabled = true;
                if (i < map_player.Stars)
                {
                    ListStar[i].spriteName = "star_on";
                }
                else
                {
                    ListStar[i].spriteName = "star_off";
                }
            }
        }
        lbl_title.text = map_player.Name.ToString();

    }
    private void OnClick()
    {
       
        Sound.Instance.click();
        GameState.currentPlayer = map_player;
        APIService.GetLeaderboard(APIManager.token, "A_L_" +map_player.Level.ToString() , "10");
    }
    
}
