/*
 * Fills the attached TextMesh or tk2dTextMesh with the localized text for key when the object
 * starts. When the stored language is Japanese, it also swaps in the Japanese font and an optional
 * size. UpdateLabel can be called again to refresh the label.
 */
using UnityEngine;

public class i18nScript : MonoBehaviour {
	public string key;
	public float scaleFactorJap;
	public int wrapLenght = -1;

	void Start(){
		UpdateLabel();
	}

	public void UpdateLabel(){
		TextMesh tm = GetComponent<TextMesh>();
		string label = i18n.I18n.__(key);


		// -1 means no wrapping; any other value is passed to Common.splitString as the wrap
		// length.
		if(wrapLenght != -1)
		{
			label = Common.splitString(label, wrapLenght);
		}

		if(tm != null){ //3d text mesh
			if(UserData.instance.Language == SystemLanguage.Japanese){
				tm.font = (Font)Resources.Load("rounded-x-mplus-1p-bold");
				tm.renderer.sharedMaterial = tm.font.material;

				// Zero leaves the character size as it was.
				if(scaleFactorJap != 0f){
					tm.characterSize = scaleFactorJap;
				}
			}

			// An empty key leaves the text alone, though the Japanese font is still applied.
			if(key != string.Empty){
				tm.text = label;
			}
		}else{
			tk2dTextMesh ttm = GetComponent<tk2dTextMesh>();
			if(ttm != null){ // bitmap font text mesh
				if(key != string.Empty){
					ttm.text = label;
				}

				if(UserData.instance.Language == SystemLanguage.Japanese){
					GameObject jpFontObj = (Resources.Load("Jap data")) as GameObject;
					tk2dFontData font = jpFontObj.GetComponent<tk2dFontData>();
					ttm.font = font;
					ttm.Commit();

					if(scaleFactorJap != 0f){
						ttm.scale = Vector3.one * scaleFactorJap;
					}
				}
			}
		}
	}
}
