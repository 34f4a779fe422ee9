/*
 * Plain holder of an activation code together with a person's name, company, postal address, phone
 * and mail; every field is public and unchecked.
 */
namespace mguardxlib
{
	public class CMActivationCodeInfo
	{
		public string ActivationCode;

		public string Title;

		public string LastName;

		public string FirstName;

		public string Company;

		public string Street;

		public string Number;

		public string ZipCode;

		public string City;

		public string Country;

		public string Phone;

		public string Mail;
	}
}
