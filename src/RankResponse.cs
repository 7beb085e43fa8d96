/*
 * Plain field holders for a rank reply: status, message, the player's coin and point totals, and a
 * list of users with their own totals.
 */
using UnityEngine;

public class RankResponse  {

    public int status;
    public string msg;
    public int coin;
    public int point;
    public RankList[] userList;
}

public class RankList
{
    public int id;
    public string userid;
    public string name;
    public string channel;
    public int point;
    public int coin;
    public int week_point;
}
