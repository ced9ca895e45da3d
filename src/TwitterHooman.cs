/*
 * Holds data for one post: names, sprite, comment text, like and retweet counts, and the liked and
 * retweeted flags.
 */
using UnityEngine;

internal class TwitterHooman
{
    public string name;
    public string nickName;
    public Sprite sprite;
    public string comment;
    public int likeNumbers;
    public int retweetNumbers;
    public bool isRetweeted;
    public bool isLiked;
}
