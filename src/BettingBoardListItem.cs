/*
 * Fills one row of a betting board from a BettingData entry handed in by the recycling list: the
 * row number, the capped odds, the formatted stake and the horse-number sprites. SetData passes
 * the entry to the base class and then calls Refresh, which reads it back through m_data and
 * m_dataIndex, so a reused row redraws itself from its new entry.
 */
using UnityEngine;

public class BettingBoardListItem : RecycleListItem
{
	public BettingBoardListItem() {
	}

    public override void SetData(object data, int dataIndex)
    {
        base.SetData(data, dataIndex);
        // Refresh runs right after the base call, so the row shows the new entry at once.
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();
        BettingData bettingData = (BettingData)m_data;

        // The index is zero-based, so entry 0 is shown as row 1.
        transform.FindChild("label_number").GetComponent<UILabel>().text = (m_dataIndex + 1).ToString();

        double tempOdds = 0;
        // Odds arrive as text. Anything above 999.9 is clamped, and "#.#" keeps one decimal, so
        // 1234.5 shows as x999.9 and 12.34 as x12.3.
        tempOdds = double.Parse(bettingData.betRate);
        if (tempOdds > 999.9)
            tempOdds = 999.9;

        transform.FindChild("label_odds").GetComponent<UILabel>().text = "x" + tempOdds.ToString("#.#");
        transform.FindChild("label_bet").GetComponent<UILabel>().text = UtilString.MoneySimpleFormat(bettingData.money);

        // Types 1, 2 and 3 show one, two and three horse sprites, taking that many numbers from
        // the first list in number. Any other type leaves the type and horse sprites as the
        // previous entry set them.
        if (bettingData.type == 1)
        {
            transform.FindChild("sprite_type").GetComponent<UISprite>().spriteName = "[DV]monitor-sign_08-bettingboard_3single";
            transform.FindChild("sprite_horse_0").gameObject.SetActive(true);
            transform.FindChild("sprite_horse_1").gameObject.SetActive(false);
            transform.FindChild("sprite_horse_2").gameObject.SetActive(false);

            transform.FindChild("sprite_horse_0").GetComponent<UISprite>().spriteName = "[DV]monitor-sign_05-horse_no(rank)-" + bettingData.number[0][0];
        }
        else if (bettingData.type == 2)
        {
            transform.FindChild("sprite_type").GetComponent<UISprite>().spriteName = "[DV]monitor-sign_08-bettingboard_4double";
            transform.FindChild("sprite_horse_0").GetComponent<UISprite>().gameObject.SetActive(true);
            transform.FindChild("sprite_horse_1").GetComponent<UISprite>().gameObject.SetActive(true);
            transform.FindChild("sprite_horse_2").GetComponent<UISprite>().gameObject.SetActive(false);

            transform.FindChild("sprite_horse_0").GetComponent<UISprite>().spriteName = "[DV]monitor-sign_05-horse_no(rank)-" + bettingData.number[0][0];
            transform.FindChild("sprite_horse_1").GetComponent<UISprite>().spriteName = "[DV]monitor-sign_05-horse_no(rank)-" + bettingData.number[0][1];
        }
        else if (bettingData.type == 3)
        {
            transform.FindChild("sprite_type").GetComponent<UISprite>().spriteName = "[DV]monitor-sign_08-bettingboard_4trio";
            transform.FindChild("sprite_horse_0").GetComponent<UISprite>().gameObject.SetActive(true);
            transform.FindChild("sprite_horse_1").GetComponent<UISprite>().gameObject.SetActive(true);
            transform.FindChild("sprite_horse_2").GetComponent<UISprite>().gameObject.SetActive(true);

            transform.FindChild("sprite_horse_0").GetComponent<UISprite>().spriteName = "[DV]monitor-sign_05-horse_no(rank)-" + bettingData.number[0][0];
            transform.FindChild("sprite_horse_1").GetComponent<UISprite>().spriteName = "[DV]monitor-sign_05-horse_no(rank)-" + bettingData.number[0][1];
            transform.FindChild("sprite_horse_2").GetComponent<UISprite>().spriteName = "[DV]monitor-sign_05-horse_no(rank)-" + bettingData.number[0][2];
        }
    }
}
