using UnityEngine;

public class SteamErrorMenu : MonoBehaviour
{
	public TextMesh tvErrorMessage;

	public int length = 15;


	void Start ()
	{
		SteamDetails details = FindObjectOfType (typeof(SteamDetails)) as SteamDetails;
		setErrorMessage (details == null ? string.Empty : details.validMessage);
	}

	// Update is called once per frame
	void Update ()
	{
		if (InputController.instance.enter.onDown || InputController.instance.getButton ("Exit").onUp) {
			Application.Quit ();
		}
	}

	public void setErrorMessage (string message)
	{
		string cleaned = ResolveTextSize (message, length);
		tvErrorMessage.text = cleaned;
	}

	private string ResolveTextSize (string input, int lineLength)
	{
	
		// Split string by char " "
		string[] words = input.Split (" " [0]);
		
		// Prepare result
		string result = string.Empty;
		
		// Temp line string
		string tempLine = string.Empty;
		
		// for each all words  
		foreach (string s in words) {
			// Append current word into line
			string temp = tempLine + " " + s;
			
			// If line length is bigger than lineLength
			if (temp.Length > lineLength) {
				
				// Append current line into result
				result += tempLine + "\n";
				// Remain word append into new line
				tempLine = s;
			} else {
				
				// Append current word into line
				tempLine = temp;
			}
		}
		
		// Append last line into result   
		result += tempLine;
		
		// Remove first " " char
		return result.Substring (1, result.Length - 1);
	}
    
}
