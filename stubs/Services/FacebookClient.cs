// Plain stand-in for the Facebook sign-in service: a session that a login opens.
public class FacebookClient
{
    public bool IsSessionValid { get; private set; }

    public void Login()
    {
        IsSessionValid = true;
    }
}
