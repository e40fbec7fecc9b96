using UnityEngine;

/// <summary>
/// Button handler for the cross-promotion panels; behaviour is picked by ZALRIVIAButtonType.
/// </summary>
public class ZALRIVIAButton : MonoBehaviour
{
		public enum enumZALRIVIAButonType
		{
				None,
				MoreGames,
				AppOfDay,
				ZALRIVIANews,
				OpenFromPromoDialog,
				Close,
				RenriVanLogo,
				TEST
		}


		public enumZALRIVIAButonType ZALRIVIAButtonType;

		void OnClick ()
		{
				switch (ZALRIVIAButtonType)
				{

				////////////////////////////
				///More Games
				case enumZALRIVIAButonType.MoreGames:

							// The promotion UI root is checked before each list is shown.
							zalrivia.Instance.checkUIRoot ();
							zalrivia.Instance.showMoreGames ();
		
						break;
					
				//////////////////////
				///ZALRIVIA NEWS
				case enumZALRIVIAButonType.ZALRIVIANews:
				
						zalrivia.Instance.checkUIRoot ();
						zalrivia.Instance.showNews ();
				
					 break;

				////////////////////////
				///ZALRIVIA App of the day
				case enumZALRIVIAButonType.AppOfDay:
							
							zalrivia.Instance.onClickAppofDay ();
		
					 break;

				case enumZALRIVIAButonType.OpenFromPromoDialog:

							//Appel de la fonction de telechargement
						zalrivia.Instance.DialogDownload ();
						
					// Cleanup and close come after the download call so the dialog closes once it
					// is handled.
					zalrivia.Instance.clean (true);
						
						//On ferme la fenetre
						zalrivia.Instance.closeZALRIVIAItem ();
		

						break;
						
				case enumZALRIVIAButonType.RenriVanLogo:
						Application.OpenURL ("http://m.gamestudio.example/?os=android");
						break;
				
						
				case enumZALRIVIAButonType.Close:
							zalrivia.Instance.clean (true);
						
							zalrivia.Instance.closeZALRIVIAItem ();
							// Close, unlike the promo-dialog case, also tells listeners the list
							// closed.
							zalrivia.Instance.broadcastCloseList ();
				
						break;

		// TEST and None do nothing.
		case enumZALRIVIAButonType.TEST:

					break;			
				}
		}
}
