/*
 * Exposes the last awakened instance through a static field and signs in anonymously, logging the
 * user ID or, when the task faults, ERROR.
 */
using UnityEngine;
using Firebase.Auth;

public class AuthManager : MonoBehaviour
{
    public static AuthManager _authInstance;

    private void Awake()
    {
        _authInstance = this;
    }

    public void SignInAnonymously()
    {
        FirebaseAuth.DefaultInstance.SignInAnonymouslyAsync().ContinueWith(task => {
            Debug.Log(task.IsFaulted ? "ERROR" : task.Result.User.UserId);
        });
    }
}
