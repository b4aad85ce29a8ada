using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Base of the buttons and rows that show a player: puts the player's Facebook picture on a sprite,
/// one queued picture a frame.
/// </summary>
public class AvatarHandler : MonoBehaviour
{
    public struct ModelAvatar
    {
        public string fb_id;
        public UI2DSprite sprite;
    }

    protected Queue<ModelAvatar> DownloadAvatar = new Queue<ModelAvatar>();

    void LateUpdate()
    {
        if (DownloadAvatar.Count > 0)
        {
            ShowAvatar(DownloadAvatar.Dequeue());
        }
    }

    /// <summary>
    /// A player with no fb_id keeps the default avatar.
    /// </summary>
    public void ShowAvatar(ModelAvatar ma)
    {
        ma.sprite.sprite2D = GameState.Instance.AvatarDefault;
        if (string.IsNullOrEmpty(ma.fb_id))
        {
            return;
        }
        FB.API("/" + ma.fb_id + "/picture?type=square", HttpMethod.GET, delegate (IGraphResult result)
        {
            if (string.IsNullOrEmpty(result.Error) && result.Texture != null && ma.sprite != null)
            {
                ma.sprite.sprite2D = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));
            }
        });
    }
}
