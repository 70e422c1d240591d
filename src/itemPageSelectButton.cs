/*
 * Button handlers that switch the equipment category in General.SelectedItemType and reset
 * General.PageIndex to 1. The category numbers are 1 helm, 2 armor, 3 shield, 4 shoes, 5 globe, 6
 * accesory and 7 weapon, matching the switches in the library code. The select methods reload the
 * scene, staying in itemLibrary if it is active and otherwise going to itemList, so the new scene
 * reads the category in its Start. The ListChange methods stay in the current scene: they reset
 * the sibling PageBox and ComboBox under the grandparent and rebuild the list through
 * itemlistcontroller.LoadItemList2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class itemPageSelectButton : MonoBehaviour {




	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {

	}
	public void selectWeapon(){
		// The category is set before the scene load, so the reloaded scene's Start reads the new
		// value.
		General.SelectedItemType = 7;
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_yes");

        General.PageIndex = 1;


        // Compares the active scene's name, so a library page keeps the user in the library.
        if (SceneManager.GetActiveScene().name == "itemLibrary")
        {
            FadeManager.Instance.LoadLevel_nonAdd("itemLibrary", 0f);
        }
        else
        {
            FadeManager.Instance.LoadLevel_nonAdd("itemList", 0f);
        }
	}
	/// <summary>
	/// Shield is category 3, handled the same way as selectWeapon.
	/// </summary>
	public void selectShield(){
		General.SelectedItemType = 3;
        General.PageIndex = 1;
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        if (SceneManager.GetActiveScene().name == "itemLibrary")
		{
			FadeManager.Instance.LoadLevel_nonAdd("itemLibrary", 0f);
		}
		else
		{
			FadeManager.Instance.LoadLevel_nonAdd("itemList", 0f);
		}
	}
	/// <summary>
	/// Armor is category 2.
	/// </summary>
	public void selectArmor(){
		General.SelectedItemType = 2;
        General.PageIndex = 1;
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        if (SceneManager.GetActiveScene().name == "itemLibrary")
		{
			FadeManager.Instance.LoadLevel_nonAdd("itemLibrary", 0f);
		}
		else
		{
			FadeManager.Instance.LoadLevel_nonAdd("itemList", 0f);
		}
	}
	/// <summary>
	/// Helm is category 1.
	/// </summary>
	public void selectHelm(){
		General.SelectedItemType = 1;
        General.PageIndex = 1;
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        if (SceneManager.GetActiveScene().name == "itemLibrary")
		{
			FadeManager.Instance.LoadLevel_nonAdd("itemLibrary", 0f);
		}
		else
		{
			FadeManager.Instance.LoadLevel_nonAdd("itemList", 0f);
		}
	}

	/// <summary>
	/// Globe is category 5.
	/// </summary>
	public void selectGlobe(){
		General.SelectedItemType = 5;
        General.PageIndex = 1;
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        if (SceneManager.GetActiveScene().name == "itemLibrary")
		{
			FadeManager.Instance.LoadLevel_nonAdd("itemLibrary", 0f);
		}
		else
		{
			FadeManager.Instance.LoadLevel_nonAdd("itemList", 0f);
		}
	}

	/// <summary>
	/// Shoes are category 4.
	/// </summary>
	public void selectShoes(){
		General.SelectedItemType = 4;
        General.PageIndex = 1;
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        if (SceneManager.GetActiveScene().name == "itemLibrary")
		{
			FadeManager.Instance.LoadLevel_nonAdd("itemLibrary", 0f);
		}
		else
		{
			FadeManager.Instance.LoadLevel_nonAdd("itemList", 0f);
		}
	}
	/// <summary>
	/// Accesory is category 6, which the library shows without a stat line.
	/// </summary>
	public void selectAccesory(){
		General.SelectedItemType = 6;
        General.PageIndex = 1;
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_yes");
        if (SceneManager.GetActiveScene().name == "itemLibrary")
		{
			FadeManager.Instance.LoadLevel_nonAdd("itemLibrary", 0f);
		}
		else
		{
			FadeManager.Instance.LoadLevel_nonAdd("itemList", 0f);
		}
	}

	public void ListChangeWeapon(){

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_yes");
		// The category is set first, so each call below sees the new value.
		General.SelectedItemType = 7;


		// PageBox and ComboBox are children of this button's grandparent. If either is missing,
		// FindChild returns null and GetComponent throws.
		this.gameObject.transform.parent.parent.FindChild ("PageBox").GetComponent<ComboBox_Upgrade> ().SelectedIndex = 1;
		this.gameObject.transform.parent.parent.FindChild ("PageBox").GetComponent<ItemUpGradePageSelect> ().Page ();
		this.gameObject.transform.parent.parent.FindChild ("ComboBox").GetComponent<ItemUpGradeTypeSelect> ().ListName();



        // PageIndex is reset before LoadItemList2, so the rebuilt list starts on the first page.
        General.PageIndex = 1;


        itemlistcontroller.LoadItemList2 ();
	}
	/// <summary>
	/// Shield is category 3. The PageBox is refreshed and its SelectedIndex reset, then the type
	/// label, then the list.
	/// </summary>
	public void ListChangeShield(){

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_yes");
		General.SelectedItemType = 3;

		this.gameObject.transform.parent.parent.FindChild ("PageBox").GetComponent<ItemUpGradePageSelect> ().Page ();
		this.gameObject.transform.parent.parent.FindChild ("PageBox").GetComponent<ComboBox_Upgrade> ().SelectedIndex = 1;
		this.gameObject.transform.parent.parent.FindChild ("ComboBox").GetComponent<ItemUpGradeTypeSelect> ().ListName();


        General.PageIndex = 1;

        itemlistcontroller.LoadItemList2 ();
	}
	/// <summary>
	/// Armor is category 2. Here the type name is refreshed before the page box.
	/// </summary>
	public void ListChangeArmor(){

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_yes");
		General.SelectedItemType = 2;


		this.gameObject.transform.parent.parent.FindChild ("ComboBox").GetComponent<ItemUpGradeTypeSelect> ().ListName();

		this.gameObject.transform.parent.parent.FindChild ("PageBox").GetComponent<ItemUpGradePageSelect> ().Page ();

		this.gameObject.transform.parent.parent.FindChild ("PageBox").GetComponent<ComboBox_Upgrade> ().SelectedIndex = 1;
        General.PageIndex = 1;

        itemlistcontroller.LoadItemList2 ();
	}
	/// <summary>
	/// Helm is category 1.
	/// </summary>
	public void ListChangeHelm(){

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_yes");

		General.SelectedItemType = 1;



		this.gameObject.transform.parent.parent.FindChild ("PageBox").GetComponent<ComboBox_Upgrade> ().SelectedIndex = 1;

		this.gameObject.transform.parent.parent.FindChild ("ComboBox").GetComponent<ItemUpGradeTypeSelect> ().ListName();
		this.gameObject.transform.parent.parent.FindChild ("PageBox").GetComponent<ItemUpGradePageSelect> ().Page ();

        General.PageIndex = 1;

        itemlistcontroller.LoadItemList2 ();
	}
	/// <summary>
	/// Globe is category 5.
	/// </summary>
	public void ListChangeGlobe(){

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_yes");
		General.SelectedItemType = 5;

		this.gameObject.transform.parent.parent.FindChild ("PageBox").GetComponent<ComboBox_Upgrade> ().SelectedIndex = 1;
		this.gameObject.transform.parent.parent.FindChild ("ComboBox").GetComponent<ItemUpGradeTypeSelect> ().ListName();
		this.gameObject.transform.parent.parent.FindChild ("PageBox").GetComponent<ItemUpGradePageSelect> ().Page ();

        General.PageIndex = 1;

        itemlistcontroller.LoadItemList2 ();
    }
	/// <summary>
	/// Shoes are category 4.
	/// </summary>
	public void ListChangeShoes(){

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_yes");
		General.SelectedItemType = 4;

		this.gameObject.transform.parent.parent.FindChild ("PageBox").GetComponent<ComboBox_Upgrade> ().SelectedIndex = 1;
		this.gameObject.transform.parent.parent.FindChild ("ComboBox").GetComponent<ItemUpGradeTypeSelect> ().ListName();
		this.gameObject.transform.parent.parent.FindChild ("PageBox").GetComponent<ItemUpGradePageSelect> ().Page ();

		General.PageIndex = 1;

		itemlistcontroller.LoadItemList2 ();
	}
	/// <summary>
	/// Accesory is category 6.
	/// </summary>
	public void ListChangeAccesory(){

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_yes");
		General.SelectedItemType = 6;

		this.gameObject.transform.parent.parent.FindChild ("PageBox").GetComponent<ComboBox_Upgrade> ().SelectedIndex = 1;
		this.gameObject.transform.parent.parent.FindChild ("ComboBox").GetComponent<ItemUpGradeTypeSelect> ().ListName();
		this.gameObject.transform.parent.parent.FindChild ("PageBox").GetComponent<ItemUpGradePageSelect> ().Page ();

		General.PageIndex = 1;

		itemlistcontroller.LoadItemList2 ();
	}
}
