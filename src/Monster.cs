/*
 * A monster whose split lowers leftMonsterCount and asks GameManager to judge whether the stage is
 * won or lost.
 */
using UnityEngine;

public class Monster : Attachment
{
    public enum MonsterType
    {
        BAT,
        GHOST
    }

    public MonsterType eMonsterType;
    public override void BeHit()
    {
        if (!isInTarget) return;
        base.BeHit();
        GameManager.instance.leftMonsterCount--;
        Debug.Log(this.gameObject.name + "--");
        GameManager.instance.StagePassJudgement();
    }
}
