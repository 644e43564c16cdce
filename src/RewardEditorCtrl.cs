/*
 * Mirrors an AwardInfos record in twelve text fields, six under the 首通 group for its first entry
 * and six under 循环 for its loop entry. Awake must have cached the fields before Write fills them
 * from a record or Read builds a fresh record from their text, so Read never hands back the object
 * that Write was given.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardEditorCtrl : MonoBehaviour {
	private InputField diceID;
	private InputField diceNumber;
	private InputField boxID;
	private InputField glod;
	private InputField diamond;
	private InputField boxDebris;

	private InputField loopDiceID;
	private InputField loopDiceNumber;
	private InputField loopBoxID;
	private InputField loopGlod;
	private InputField loopDiamond;
	private InputField loopBoxDebris;
	/// <summary>
	/// Paths are relative to this object; a missing child makes Find return null and the
	/// GetComponent call on it throw.
	/// </summary>
	private void Awake() {
		diceID = transform.Find("首通/方块ID").GetComponent<InputField>();
		diceNumber = transform.Find("首通/方块数量").GetComponent<InputField>();
		boxID = transform.Find("首通/闯关宝箱").GetComponent<InputField>();
		glod = transform.Find("首通/金币").GetComponent<InputField>();
		diamond = transform.Find("首通/钻石").GetComponent<InputField>();
		boxDebris = transform.Find("首通/宝箱碎片").GetComponent<InputField>();

		loopDiceID = transform.Find("循环/方块ID").GetComponent<InputField>();
		loopDiceNumber = transform.Find("循环/方块数量").GetComponent<InputField>();
		loopBoxID = transform.Find("循环/闯关宝箱").GetComponent<InputField>();
		loopGlod = transform.Find("循环/金币").GetComponent<InputField>();
		loopDiamond = transform.Find("循环/钻石").GetComponent<InputField>();
		loopBoxDebris = transform.Find("循环/宝箱碎片").GetComponent<InputField>();
	}

	public void Write(AwardInfos s) {
		AwardInfo first = s.first;
		AwardInfo loop  = s.loop;
		// first goes to the 首通 fields and loop to the 循环 fields; Read pairs them the same way, so
		// swapping either side would exchange the two rewards on save.
		diceID.text = first.diceID.ToString();
		diceNumber.text = first.diceNumber.ToString();
		boxID.text = first.boxID.ToString();
		glod.text = first.glod.ToString();
		diamond.text = first.diamond.ToString();
		boxDebris.text = first.boxDebris.ToString();

		loopDiceID.text = loop.diceID.ToString();
		loopDiceNumber.text = loop.diceNumber.ToString();
		loopBoxID.text = loop.boxID.ToString();
		loopGlod.text = loop.glod.ToString();
		loopDiamond.text = loop.diamond.ToString();
		loopBoxDebris.text = loop.boxDebris.ToString();
	}

	public AwardInfos Read() {
		AwardInfos infos = new AwardInfos();
		// Member order inside the initializer does not matter, since each member is named; how
		// each text becomes a number is left to MyTools.ToInt.
		AwardInfo firstAwar = new AwardInfo() { diceID = MyTools.ToInt(diceID.text), diceNumber = MyTools.ToInt(diceNumber.text), boxID = MyTools.ToInt(boxID.text), boxDebris = MyTools.ToInt(boxDebris.text), glod = MyTools.ToInt(glod.text), diamond = MyTools.ToInt(diamond.text) };
		AwardInfo loopAwar  = new AwardInfo() { diceID = MyTools.ToInt(loopDiceID.text), diceNumber = MyTools.ToInt(loopDiceNumber.text), boxID = MyTools.ToInt(loopBoxID.text), boxDebris = MyTools.ToInt(loopBoxDebris.text), glod = MyTools.ToInt(loopGlod.text), diamond = MyTools.ToInt(loopDiamond.text) };
		infos.first = firstAwar;
		infos.loop  = loopAwar;
		return infos;
	}
}
