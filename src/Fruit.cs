/*
 * A fruit whose first split adds to fruitCount; every eighth fruit (8, 16, ...) gives one extra
 * life.
 */
using UnityEngine;

public class Fruit : Attachment
{
    public override void BeHit()
    {
        if (!isInTarget) return;
        base.BeHit();
        GameManager.instance.fruitCount++;
        // Passes the progress through the current group of eight, from 0 to 7.
        UIManager.instance.gamingPanel.GetFruitAnimation(GameManager.instance.fruitCount % 8);

        Debug.Log(this.gameObject.name + "++");
        if (GameManager.instance.fruitCount > 0 && GameManager.instance.fruitCount % 8 == 0)
        {
            GameManager.instance.playerLife++;
            UIManager.instance.gamingPanel.GetLifeAnimation();
        }
        UIManager.instance.gamingPanel.RefreshLife();
    }

}
