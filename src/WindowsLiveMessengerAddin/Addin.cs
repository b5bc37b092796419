/*
 * Extends a Messenger client with a word filter. On initialization it stores the client, sets the
 * add-in's display name, description, status and an optional user tile from an embedded image,
 * then subscribes handlers to client events. Outgoing messages containing one word are cancelled
 * and the local user is notified. Incoming messages containing any of several words raise a
 * warning box and sounds, then send a reply to the sender. Initialize must run first, since every
 * handler reads Client.
 */
using System;
using System.ComponentModel;
using System.Media;
using System.Windows.Forms;
using Microsoft.Messenger;

namespace WindowsLiveMessengerAddin
{
    public class Addin : IMessengerAddIn
    {
        public void Initialize(MessengerClient messenger)
        {
            // Client has to be set before initAddin, which reads it on every line.
            Client = messenger;
            initAddin();
        }

        public MessengerClient Client
        {
            get { return _client; }
            private set { _client = value; }
        }

        private void initAddin()
        {
            Client.AddInProperties.Creator = "Sample Author";
            Client.AddInProperties.FriendlyName = "CodeProject Addin";
            Client.AddInProperties.Description = "This addin is made to show the developers the advantages of extending Windows Live Messenger.";
            Client.AddInProperties.PersonalStatusMessage = "This is the current status of the addin.";
            Client.AddInProperties.Status = UserStatus.OnThePhone;

            System.Drawing.Image img = null;
            try
            {
                // The image is looked up as an embedded resource named relative to Addin's
                // namespace; if loading throws, img stays null and the tile is left unchanged.
                img = new System.Drawing.Bitmap(typeof (Addin), "Resources.ni.jpg");
            }
            catch (Exception)
            {
                img = null;
            }

            if (img != null)
                Client.AddInProperties.UserTile = img;

            Client.IncomingTextMessage += Client_IncomingTextMessage;
            Client.OutgoingTextMessage += Client_OutgoingTextMessage;
            Client.ShowOptionsDialog += Client_ShowOptionsDialog;
            Client.Shutdown += Client_Shutdown;
            Client.StatusChanged += Client_StatusChanged;
        }

        private void Client_StatusChanged(object sender, StatusChangedEventArgs e)
        {
        }

        private void Client_Shutdown(object sender, EventArgs e)
        {
        }

        private void Client_ShowOptionsDialog(object sender, EventArgs e)
        {
            MessageBox.Show("This should be a Option Dialog Box...");
        }

        private void Client_OutgoingTextMessage(object sender, OutgoingTextMessageEventArgs e)
        {
            // Contains is an ordinal, case-sensitive match, so "Porno" does not trigger the block.
            if (e.TextMessage.Contains("porno"))
            {
                Client.SendActionMessage("You are not allowed to send dirty words !", Client.LocalUser);
                // Setting Cancel keeps the message from being sent; the notice above goes only to
                // the local user.
                e.Cancel = true;
            }
        }

        private MessengerClient _client = null;

        private void Client_IncomingTextMessage(object sender, IncomingTextMessageEventArgs e)
        {
            if (e.TextMessage.Contains("porn") || e.TextMessage.Contains("pron") || e.TextMessage.Contains("porno"))
            {
                System.Text.StringBuilder message = new System.Text.StringBuilder();
                message.Append("MESSAGE TO ALL PEOPLE AROUND:\n");
                message.Append(e.UserFrom.Email);
                message.Append(" is sending PORN to this nice little nerd!!!");
                // MessageBox.Show blocks until dismissed, so the sounds and the reply wait for the
                // user.
                MessageBox.Show(message.ToString(), "WARNING", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                for (int i = 0; i < 10; i++)
                {
                    SystemSounds.Exclamation.Play();
                }
                // The reply goes to the sender and names the local user by friendly name.
                Client.SendActionMessage(Client.LocalUser.FriendlyName + " is not allowed to receive porn.", e.UserFrom);
            }
        }
    }
}
