/*
 * Keeps one persistent instance that tracks the map pack purchase. Awake destroys any later copy,
 * hides the prompt canvas, initializes IAP and requests product data for the two store ids.
 * Ownership is stored as "mappack" = 1 in OMOPlayerPrefs, set after a successful purchase or an
 * iOS restore of the iOS product.
 */
using UnityEngine;

public class IAPController : MonoBehaviour {
	public static IAPController instance;
	/// <summary>
	/// Checks in order: no instance, the override flag, the stored preference, then the Android
	/// purchased items; any match returns true.
	/// </summary>
	public static bool hasMapPack(){


		if(instance == null)
			return true;

		if(instance.overrideHasMapPack)
			return true;

		
		if(OMOPlayerPrefs.GetInt("mappack",0) == 1)
			return true;
		
		if(IAP.androidPurchasedItems != null){
			for(int i =0; i < IAP.androidPurchasedItems.Count; i++){
				if(IAP.androidPurchasedItems[i].productId.Equals(instance.androidMapPackProductId))
					return true;
			}
		}
		return false;
	}
	public string iOSMapPackProductId;
	public string androidMapPackProductId;

	private IAPProduct[] productArray;
	
	void Awake(){
		if(instance){
			DestroyImmediate(gameObject);
		}else{
			
			DontDestroyOnLoad(this.gameObject);
			instance = this;
			
			iapCanvas.SetActive(false);
			
			IAP.init(androidPublicKey);
			
			// A null product list leaves productArray null, which printProducts tolerates.
			IAP.requestProductData( new string[] { iOSMapPackProductId }, new string[] { androidMapPackProductId }, productList =>
			       {	
				Debug.Log( "Product list received" );
				
				if( productList != null )
				{
					productArray = productList.ToArray();
					printProducts();
				}
			} );
			
			

		}
	}
	
	
	
	/// <summary>
	/// Marks the pack as owned only when a restored id equals iOSMapPackProductId.
	/// </summary>
	public void restoreIOS(){
		IAP.restoreCompletedTransactions( productId =>{
			Debug.Log("restored purchased product: " + productId);
			
			if(productId.Equals(iOSMapPackProductId)){
				OMOPlayerPrefs.SetInt("mappack",1);
				GoogleAnalytics.logScreen("Purchased Map Pack");
			}
		});
	}
	
	void printProducts(){
		if(productArray != null)
		for(int i =0; i < productArray.Length; i++){
			Debug.Log("Product " + i + ": " + productArray[i].productId);
			
		}
		
		if(IAP.androidPurchasedItems != null){
			for(int i =0; i < IAP.androidPurchasedItems.Count; i++){
				Debug.Log("Product Purchased Already " + i + ": " + IAP.androidPurchasedItems[i].productId);
				
			}
		}
	}
	
	public string androidPublicKey = "YOUR_ANDROID_PUBLIC_KEY";
	
	
	public GameObject iapCanvas;
	
	/// <summary>
	/// noThanks hides this same canvas again.
	/// </summary>
	public void promptForMapPack(){
		iapCanvas.SetActive(true);
	}
	public void noThanks(){
		iapCanvas.SetActive(false);
	}
	
	/// <summary>
	/// Buys androidMapPackProductId; a failed purchase is only logged and leaves the preference
	/// unchanged.
	/// </summary>
	public void yesPurchase(){
		GoogleAnalytics.logScreen("Prompt Map Pack");
		string product = androidMapPackProductId;
		IAP.purchaseNonconsumableProduct( product, ( didSucceed, error ) =>
		          {
			Debug.Log( "purchasing product " + product + " result: " + didSucceed );
			
			if( !didSucceed )
				Debug.Log( "purchase error: " + error );

			if(didSucceed) {
				OMOPlayerPrefs.SetInt("mappack",1);
				GoogleAnalytics.logScreen("Purchased Map Pack");
			}
			
			
		});
	}
	

	
	public bool overrideHasMapPack;
}
