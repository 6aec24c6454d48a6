/*
 * Defines two data classes for Facebook payloads, a request and a user. Each property carries a
 * JsonSerializable attribute with the snake_case key it pairs with. Neither class holds logic
 * beyond property storage, except the user's readable ToString.
 */
using System;
using System.Collections;


public class FacebookRequest
{
	[JsonSerializable("data")]
	public Hashtable Data { get; set; }

	[JsonSerializable("message")]
	public String Message { get; set; }

	[JsonSerializable("sender_uid")]
	public String SenderFacebookId { get; set; }

	[JsonSerializable("request_id")]
	public String Id { get; set; }

	[JsonSerializable("created_time")]
	public long CreatedTime { get; set; }
}

public class FacebookUser
{
	[JsonSerializable("name")]
	public String Name { get; set; }

	[JsonSerializable("first_name")]
	public String FirstName { get; set; }

	[JsonSerializable("last_name")]
	public String LastName { get; set; }

	[JsonSerializable("username")]
	public String Username { get; set; }

	[JsonSerializable("gender")]
	public String Gender { get; set; }

	[JsonSerializable("id")]
	public String Id { get; set; }

	[JsonSerializable("installed")]
	public Boolean Installed { get; set; }

	public override string ToString ()
	{
		// Labels each field with its JSON key name, so the output lines up with the payload keys.
		return string.Format ("[FacebookUser: name={0}, first_name={1}, last_name={2}, username={3}, gender={4}, id={5}, installed={6}]", Name, FirstName, LastName, Username, Gender, Id, Installed);
	}
}
