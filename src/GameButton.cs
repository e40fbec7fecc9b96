/*
 * Routes editor button clicks, chosen by the button field, to the singleton panels of
 * EditorManager: saving, testing, deleting the selected item, showing tools and sharing. The save
 * cases check MyInApp's lite flag against PrefManager's count of created levels, and a new file is
 * blocked at three or more in the lite build. After a successful save, or a confirmed share of a
 * valid level, the sendLevel coroutine posts the current level to GlobalVars.urlApi. Only the
 * share path reads the reply and shows a dialog from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameButton : MonoBehaviour {

    public GlobalEnums.enumButton button;

    /// <summary>
    /// Static, so shared by every GameButton; each case that reads them reloads them first, so a
    /// value only matters within one click.
    /// </summary>
    private static bool isLite = false;
    private static int nbFiles = 0;
    void OnClick()
    {
		switch (button) {

		case GlobalEnums.enumButton.Back:
			EditorManager.Instance.backClick ();
			break;
            #region save
        case GlobalEnums.enumButton.SaveBtn:
                isLite = MyInApp.Instance.isLiteVersion();
                nbFiles = PrefManager.Instance.nbFiles();

            // A loaded level leaves the file panel in its saveSaveAs mode with no limit check;
            // only the path that needs a new name checks the lite limit.
            if (GlobalVars.Instance.currentLevel != null)
            {
                // si level déjà chargé
                EditorManager.Instance.PanelFile.saveSaveAs();
                EditorManager.Instance.PanelFile.show(true);
            }
            else
            {
                // Example: the lite build with 3 created levels gives 3 >= 3, so the full-version
                // dialog opens instead of the name input; with 2 levels the input opens.
                if (isLite && nbFiles >= 3)
                {
                    EditorManager.Instance.PanelDialog.haveToFullVersion();
                    EditorManager.Instance.PanelDialog.show(true, false);
                }
                else
                {
                    EditorManager.Instance.PanelFile.saveWithInput();
                    EditorManager.Instance.PanelFile.show(true);
                }

                
            }
            break;
        case GlobalEnums.enumButton.Play:
                EditorManager.Instance.PanelFile.testLevel();
                break;
        

        case GlobalEnums.enumButton.DeleteItemSelect:
            // Needs a child with RefuseCollision under the selected-item panel; its GameObject is
            // destroyed, then objectToAdd is cleared and the cross is hidden.
            GameObject.Destroy(EditorManager.Instance.PanelItemSelected.transform.GetComponentInChildren<RefuseCollision>().gameObject);
            EditorManager.Instance.objectToAdd = null;
            EditorManager.Instance.PanelItemSelected.GetComponent<PanelItemSelected>().showCross(false);
            break;

        case GlobalEnums.enumButton.Save_Yes:
                isLite = MyInApp.Instance.isLiteVersion();
                nbFiles = PrefManager.Instance.nbFiles();
                // Same three-file lite limit as SaveBtn, but here the file panel is closed before
                // the dialog opens.
                if (isLite && nbFiles >= 3)
                    {
                        EditorManager.Instance.PanelFile.show(false);
                        EditorManager.Instance.PanelDialog.haveToFullVersion();
                        EditorManager.Instance.PanelDialog.show(true, false);
                    }
                    else
                    {
                        // Only when SaveNewLevel returns true is the level sent as a plain submit
                        // and the saved dialog shown; on false the file panel stays open.
                        if (EditorManager.Instance.PanelFile.SaveNewLevel())
                        {
                            EditorManager.Instance.PanelFile.show(false);
                            // sendLevel runs as a coroutine on this button, so the request
                            // continues over later frames while the dialog is already shown.
                            StartCoroutine(sendLevel(false));
                            EditorManager.Instance.PanelDialog.fileSave();
                            EditorManager.Instance.PanelDialog.show(true, true);
                        }
                    }

                
            break;
        case GlobalEnums.enumButton.Save_No:
            EditorManager.Instance.PanelFile.show(false);
            break;

        case GlobalEnums.enumButton.SaveAs:
            isLite = MyInApp.Instance.isLiteVersion();
                nbFiles = PrefManager.Instance.nbFiles();

                // In the lite build at the limit this click does nothing.
                if (isLite && nbFiles >= 3)
                {
                    // nothing
                }
                else
                {
                    EditorManager.Instance.PanelFile.saveWithInput();
                }

                break;

        case GlobalEnums.enumButton.Save:
                isLite = MyInApp.Instance.isLiteVersion();

                    // Save does no file-count check; on success it follows the same steps as
                    // Save_Yes.
                    if (EditorManager.Instance.PanelFile.SaveLevel())
                    {
                        EditorManager.Instance.PanelFile.show(false);
                        StartCoroutine(sendLevel(false));
                        EditorManager.Instance.PanelDialog.fileSave();
                        EditorManager.Instance.PanelDialog.show(true, true);
                    }
               break;
        case GlobalEnums.enumButton.CloseFile:
            EditorManager.Instance.PanelFile.show(false);
            break;




                #endregion

        case GlobalEnums.enumButton.showTools:
            EditorManager.Instance.PanelTools.GetComponent<toolsScript>().show();
            break;




        case GlobalEnums.enumButton.Share_Yes:
            // The level is sent only if SaveManager accepts it; the ask panel closes in both
            // branches while the coroutine may still be pending.
            if (SaveManager.Instance.isLevelCreatedCorrect())
            {
                StartCoroutine(sendLevel(true));
            }
            else
            {
                EditorManager.Instance.PanelDialog.LevelIncorrect();
                EditorManager.Instance.PanelDialog.show(true, false);
            }
            
            EditorManager.Instance.PanelAsk.show(false);
            break;
        case GlobalEnums.enumButton.Share_No:
                EditorManager.Instance.PanelAsk.show(false);
                break;
        }
    }


    /// <summary>
    /// Needs GlobalVars.Instance.currentLevel to be set. Each newline in the level text becomes
    /// '@', so "a\nb" is sent as "a@b". The fs field and the type query string tell a share (1,
    /// levelsave) from a plain submit (0, submitLevel).
    /// </summary>
    System.Collections.IEnumerator sendLevel(bool forShare)
    {
        WWWForm form = new WWWForm();
        form.AddField("gi", GlobalVars.Instance.currentLevel.idDevice);
        form.AddField("li", GlobalVars.Instance.currentLevel.idLvl);
        form.AddField("ln", GlobalVars.Instance.currentLevel.levelName);
        form.AddField("un", GlobalVars.Instance.currentLevel.userName);
        form.AddField("lt", GlobalVars.Instance.currentLevel.leveltxt.Replace("\n","@"));

        WWW www;
        if(forShare)
        {
            form.AddField("fs", 1);
            www = new WWW(GlobalVars.Instance.urlApi + "?type=" + GlobalEnums.enumApiType.levelsave.ToString(), form);
        }
        else
        {
            form.AddField("fs", 0);
            www = new WWW(GlobalVars.Instance.urlApi + "?type=" + GlobalEnums.enumApiType.submitLevel.ToString(), form);
        }
        // Yielding the WWW resumes this coroutine once the request has finished.
        yield return www;

        // The submit path ends here without feedback; the share path shows connexionError on an
        // error, otherwise ShareCommunity.
        if (forShare)
        {
            if (!www.isDone || !String.IsNullOrEmpty(www.error))
            {
                EditorManager.Instance.PanelDialog.connexionError();
                EditorManager.Instance.PanelDialog.show(true, false);
                yield return null;
            }
            else
            {
                if(www.text != null)
                {
                    EditorManager.Instance.PanelDialog.ShareCommunity();
                    EditorManager.Instance.PanelDialog.show(true, false);

                }else
                {
                    EditorManager.Instance.PanelDialog.connexionError();
                    EditorManager.Instance.PanelDialog.show(true, false);
                }
            }
        }
    }


}
