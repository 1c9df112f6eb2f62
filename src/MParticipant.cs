namespace LyncWrapper
{
	/// <summary>
	/// just a local struct for keeping participants globally centric
	/// </summary>
	public class MParticipant
	{
		/// <summary>
		/// Holds one participant's number and names; the constructor stores the values as given,
		/// null included.
		/// </summary>
		public MParticipant(string number,
		                          string firstName,
		                          string lastName,
		                          string displayName)
		{
			Number = number;
			FirstName = firstName;
			LastName = lastName;
			DisplayName = displayName;
		}
		public string Number {get;set;}
		public string FirstName {get;set;}
		public string LastName {get;set;}
		public string DisplayName {get;set;}
	}
}
