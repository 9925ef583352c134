/*
 * Account identity with email, name and username. The parameterless constructor leaves all three
 * null for setters to fill.
 */
namespace TelvaLin.Coach.Data.Domain
{
	public class User
	{
		public User()
		{

        }

		public User(string email, string name, string username)
		{
			Email = email;
			Name = name;
			Username = username;
        }

		public string Email { get; set; }

		public string Name { get; set; }

		public string Username { get; set; }
	}
}
