// Stands in for Windows Live Messenger and its MessengerClient.dll, and loads the add-in as Messenger does.
using System;
using System.ComponentModel;
using System.Reflection;

namespace Microsoft.Messenger;

public interface IMessengerAddIn { void Initialize(MessengerClient messenger); }
public enum UserStatus { Online, OnThePhone }
public class User { public string Email, FriendlyName; }
public class StatusChangedEventArgs : EventArgs { }
public class OutgoingTextMessageEventArgs : CancelEventArgs { public string TextMessage; }
public class IncomingTextMessageEventArgs : EventArgs { public User UserFrom; public string TextMessage; }
public class AddInProperties { public string Creator, FriendlyName, Description, PersonalStatusMessage; public UserStatus Status; public System.Drawing.Image UserTile; }

public class MessengerClient
{
    public AddInProperties AddInProperties = new AddInProperties();
    public User LocalUser;
    public event EventHandler<IncomingTextMessageEventArgs> IncomingTextMessage;
    public event EventHandler<OutgoingTextMessageEventArgs> OutgoingTextMessage;
    public event EventHandler<StatusChangedEventArgs> StatusChanged;
    public event EventHandler ShowOptionsDialog, Shutdown;

    public void SendActionMessage(string message, User to)
    {
        // This stub only prints the recipient and the text, whereas Messenger sends the action
        // message to that contact.
        Console.WriteLine("to " + to.Email + ": " + message);
    }

    public void HandleLine(string line)
    {
        string[] words = line.Split(new[] { ' ' }, 3);
        if (line == "options")
            ShowOptionsDialog?.Invoke(this, EventArgs.Empty);
        else if (words[0] == "from" && words.Length == 3)
            IncomingTextMessage?.Invoke(this, new IncomingTextMessageEventArgs { UserFrom = new User { Email = words[1] }, TextMessage = words[2] });
        else
        {
            var message = new OutgoingTextMessageEventArgs { TextMessage = line };
            OutgoingTextMessage?.Invoke(this, message);
            Console.WriteLine(message.Cancel ? "cancelled" : "sent");
        }
    }

    public static void Main(string[] args)
    {
        var client = new MessengerClient { LocalUser = new User { Email = args[1], FriendlyName = args[2] } };
        Type addin = Array.Find(Assembly.LoadFrom(args[0]).GetTypes(), typeof(IMessengerAddIn).IsAssignableFrom);
        ((IMessengerAddIn)Activator.CreateInstance(addin)).Initialize(client);
        AddInProperties p = client.AddInProperties;
        Console.WriteLine(string.Join("\n", p.FriendlyName, p.Creator, p.Description, p.Status, p.PersonalStatusMessage, "user tile set: " + (p.UserTile != null)));
        for (string line; (line = Console.ReadLine()) != null; )
            client.HandleLine(line);
        client.Shutdown?.Invoke(client, EventArgs.Empty);
    }
}
