/*
 * Maps a story id to a title and to dialogue lines, and records which character stands on the left
 * or right so callers can read them through the getters. Call SetStoryText before the getters,
 * since only it changes the side fields, and those fields persist across calls: after id 1 then id
 * -1, both sides stay set.
 */
using UnityEngine;

namespace BriroFen
{
  public class Story: MonoBehaviour
  {
    private int enemysig = -1;                          //哪个敌人
    private string enemyicon = string.Empty;
    private string enemyname = string.Empty;

    private int leftchasig = -1;                        //哪个战士
    private string leftchaicon = string.Empty;
    private string leftchaname = string.Empty;

    private int rightchasig = -1;                        //哪个战士
    private string rightchaicon = string.Empty;
    private string rightchaname = string.Empty;
  
    public Story()
    {

    }

    /// <summary>
    /// Only ids 1, -1 and -2 have titles; any other id returns an empty string.
    /// </summary>
    public string SetStoryTitle(int id)             //显示标题
    {
      string title = string.Empty;
      if (id == 1)
      {
        title = "不安定的旅途";
      }
      else if (id == -1)
      {
        title = "森林";
      }
      else if (id == -2)
      {
        title = "沙漠";
      }
      return title;
    }

    public string[] SetStoryText(int id)             //显示故事
    {
      // For an unmatched id this one-slot array is returned with its slot null, so callers must
      // cope with a null line.
      string[] storytext = new string[1];

      //故事一
      if (id == 1)
      {
        storytext = new string[]
        {
          "哇，好危险，好危险！",
          "这里的狼突然凶狠起来了，诶，有人来了。",
          "来的正好，快过来帮我一把！"
        };

        // Id 1 fills only the right side; the left-side fields keep whatever they held.
        rightchasig = 0;
        rightchaname = "亚瑟";
        rightchaicon = "arthur_idle_1";
        enemysig = -1;
      }

      //故事二
      if (id == -1)
      {
        storytext = new string[]
        {
          "路过附近的一座森林，突然从中传来了战斗的动静。",
          "应该进入森林看看情况。[f6ba2b]点击［探索］按钮深入调查森林[-]"
        };

        leftchasig = 0;
        leftchaname = "杰弗里";
        leftchaicon = "jeffrey_idle_1";
        enemysig = -1;
      }

      // This runs for every id, so the enemy index is -1 after each call.
      enemysig = -1;
      return storytext;
    }

    public int GetEnemySig()
    {
      return enemysig;
    }
    public string GetEnemyIcon()
    {
      return enemyicon;
    }
    public string GetEnemyName()
    {
      return enemyname;
    }

    public int GetLeftChaSig()
    {
      return leftchasig;
    }
    public string GetLeftChaIcon()
    {
      return leftchaicon;
    }
    public string GetLeftChaName()
    {
      return leftchaname;
    }

    public int GetRightChaSig()
    {
      return rightchasig;
    }
    public string GetRightChaIcon()
    {
      return rightchaicon;
    }
    public string GetRightChaName()
    {
      return rightchaname;
    }
  }
}
