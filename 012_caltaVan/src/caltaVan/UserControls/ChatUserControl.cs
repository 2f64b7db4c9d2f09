/*
 * A chat panel that shows a conversation and lets the user type and send short messages. The
 * constructors store the chat name, entity type and back-office flag, then Init builds the child
 * controls and either fills the recipient labels and priority combo or hides them. The Send button
 * and the Enter key both go through DisplayAndSendMessage, which echoes the text locally through
 * DisplayMessage, raises SendMessage for a subscriber to deliver, and clears the input. Incoming
 * text is shown when outside code calls DisplayMessage, which also sets HasUnreadMessages.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using RalvoLio.Models.DataClient.Enums;

namespace caltaVan.UserControls;

public class ChatUserControl : UserControl
{
    #region Components

    private System.ComponentModel.IContainer components;
    private Infragistics.Win.Misc.UltraLabel ultraLabel2;
    private Infragistics.Win.Misc.UltraLabel lblMessageSize;
    private ComboBox priorityComboBox;
    private Label priorityLabel;
    private Label sendToNameLabelValue;
    private Label sendToTypeLabelValue;
    private Label sendToTypeLabelText;
    private Label sendToNameLabelText;
    private Infragistics.Win.UltraWinEditors.UltraTextEditor sendMessageTextBox;
    private Infragistics.Win.Misc.UltraButton sendButton;
    private RalvoLio.RalreTor.ConversationControl conversationControl;

    #endregion

    #region Event Handlers

    public class SendMessageEventArgs : EventArgs
    {
        public string Message { get; set; }
        public string ChatName { get; set; }
        public ChatMessageEntityTypeEnum EntityType { get; set; }
        public ChatMessagePriorityEnum MessagePriority { get; set; }
    }

    public event EventHandler<ChatUserControl.SendMessageEventArgs> SendMessage;
    public event EventHandler<EventArgs> ControlFocused;

    #endregion

    #region Properties

    public string ChatName { get; }
    public bool IsBackOffice { get; }
    public ChatMessageEntityTypeEnum EntityType { get; }

    /// <summary>
    /// Indicates if there are unread messages.
    /// Set from DisplayMessage according to its markAsRead argument.
    /// </summary>
    public bool HasUnreadMessages { get; set; }

    #endregion

    #region Constructors

    public ChatUserControl()
    {
        ChatName = "Unknown";
        EntityType = default(ChatMessageEntityTypeEnum);
        IsBackOffice = false;
        Init();
    }

    /// <summary>
    /// Omitted arguments give a non-back-office chat whose entity type is the enum default.
    /// </summary>
    public ChatUserControl(string chatName, bool isBackOffice = false, ChatMessageEntityTypeEnum entityType = default)
    {
        ChatName = chatName;
        EntityType = entityType;
        IsBackOffice = isBackOffice;
        Init();
    }

    #endregion

    #region Init and Construct Methods

    private void Init()
    {
        // Must run first: the label and combo fields stay null until InitializeComponent creates
        // them, so the branch below would throw.
        InitializeComponent();

        if (IsBackOffice)
        {
            sendToTypeLabelValue.Text = EntityType.ToString();
            sendToNameLabelValue.Text = ChatName;
            // Preselects the first item, so a back-office send always has a priority string to
            // parse.
            priorityComboBox.SelectedIndex = 0;
        }
        else
        {
            // Hide type/name labels and the priority combo
            sendToTypeLabelText.Visible = false;
            sendToTypeLabelValue.Visible = false;
            sendToNameLabelText.Visible = false;
            sendToNameLabelValue.Visible = false;
            priorityLabel.Visible = false;
            priorityComboBox.Visible = false;
        }
    }

    #endregion

    #region Event Callbacks

    /// <summary>
    /// HasUnreadMessages is overwritten, not accumulated, so a later call with markAsRead true
    /// clears a flag left by an earlier unread message. The timestamp is the local time of display.
    /// </summary>
    public void DisplayMessage(string from, string message, bool received, bool markAsRead = true)
    {
        // Only set HasUnreadMessages to true if the message is not read
        HasUnreadMessages = !markAsRead;

        // Display message in the conversation control
        conversationControl.AddMessage(from, DateTime.Now, message, received);
    }

    private void sendButton_Click(object sender, EventArgs e)
    {
        DisplayAndSendMessage();
    }

    private void sendMessageTextBox_KeyUp(object sender, KeyEventArgs e)
    {
        // Enter sends. Any other key shows the current length, so after typing "hi" the counter
        // reads 2.
        if (e.KeyCode == Keys.Enter)
        {
            DisplayAndSendMessage();
        }
        else
        {
            lblMessageSize.Text = sendMessageTextBox.Text.Length.ToString();
        }
    }

    #endregion
    #region Method, Functions and Callbacks

    public void OnAfterSetColorsOnControls()
    {
        // Returns early in the designer; at run time it forwards the call to the conversation
        // control.
        if (DesignMode)
        {
            return;
        }

        // Sync conversation control colors
        conversationControl.OnAfterSetColorsOnControls();
    }
    private void DisplayAndSendMessage()
    {
        // Map combo box selection to enum
        ChatMessagePriorityEnum messagePriorityEnum = default(ChatMessagePriorityEnum);
        // When the combo is hidden, nothing is selected and the cast yields null. TryParse then
        // fails and the priority stays at the enum default.
        Enum.TryParse(priorityComboBox.SelectedItem as string, out messagePriorityEnum);

        string message = sendMessageTextBox.Text;

        // Empty text is neither shown nor raised, but the box is still cleared below.
        if (!string.IsNullOrEmpty(message))
        {
            // Display local sent message immediately
            DisplayMessage(caltaVan.DataManager.DataManager.UserName, message, false);

            // Send event to let parent UI control actually send the message.
            OnSendMessage(new ChatUserControl.SendMessageEventArgs
            {
                Message = message,
                ChatName = ChatName,
                EntityType = EntityType,
                MessagePriority = messagePriorityEnum
            });
        }

        // Clear message text box
        sendMessageTextBox.Text = "";
        // After a send the counter is blank, not the "-" it starts with.
        lblMessageSize.Text = "";
    }

    #region OnEvent Methods

    protected virtual void OnSendMessage(SendMessageEventArgs e)
    {
        // The null-conditional call makes a send with no subscribers a no-op.
        SendMessage?.Invoke(this, e);
    }
    #endregion OnEvent Methods

    #endregion

    protected override void Dispose(bool disposing)
    {
        // InitializeComponent never assigns components, so this null check is what keeps Dispose
        // from throwing.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The combo item strings must match ChatMessagePriorityEnum names for TryParse to map them.
    /// MaxLength 99 enforces the limit the label states.
    /// </summary>
    private void InitializeComponent()
    {
        this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
        this.lblMessageSize = new Infragistics.Win.Misc.UltraLabel();
        this.priorityComboBox = new System.Windows.Forms.ComboBox();
        this.priorityLabel = new System.Windows.Forms.Label();
        this.sendToNameLabelValue = new System.Windows.Forms.Label();
        this.sendToTypeLabelValue = new System.Windows.Forms.Label();
        this.sendToTypeLabelText = new System.Windows.Forms.Label();
        this.sendToNameLabelText = new System.Windows.Forms.Label();
        this.sendMessageTextBox = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
        this.sendButton = new Infragistics.Win.Misc.UltraButton();
        this.conversationControl = new RalvoLio.RalreTor.ConversationControl();
        ((System.ComponentModel.ISupportInitialize)(this.sendMessageTextBox)).BeginInit();
        this.SuspendLayout();
        // 
        // ultraLabel2
        // 
        this.ultraLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.ultraLabel2.Location = new System.Drawing.Point(3, 219);
        this.ultraLabel2.Name = "ultraLabel2";
        this.ultraLabel2.Size = new System.Drawing.Size(135, 18);
        this.ultraLabel2.TabIndex = 15;
        this.ultraLabel2.Text = "Enter Text (99 char limit):";
        // 
        // lblMessageSize
        // 
        this.lblMessageSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.lblMessageSize.Location = new System.Drawing.Point(142, 217);
        this.lblMessageSize.Name = "lblMessageSize";
        this.lblMessageSize.Size = new System.Drawing.Size(144, 18);
        this.lblMessageSize.TabIndex = 16;
        this.lblMessageSize.Text = "-";
        // 
        // priorityComboBox
        // 
        this.priorityComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.priorityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.priorityComboBox.FormattingEnabled = true;
        this.priorityComboBox.Items.AddRange(new object[] {
            "ChatMessage",
            "PopoutAlert"});
        this.priorityComboBox.Location = new System.Drawing.Point(474, 4);
        this.priorityComboBox.Name = "priorityComboBox";
        this.priorityComboBox.Size = new System.Drawing.Size(129, 21);
        this.priorityComboBox.TabIndex = 14;
        // 
        // priorityLabel
        // 
        this.priorityLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.priorityLabel.AutoSize = true;
        this.priorityLabel.Location = new System.Drawing.Point(432, 7);
        this.priorityLabel.Name = "priorityLabel";
        this.priorityLabel.Size = new System.Drawing.Size(41, 13);
        this.priorityLabel.TabIndex = 9;
        this.priorityLabel.Text = "Priority:";
        // 
        // sendToNameLabelValue
        // 
        this.sendToNameLabelValue.AutoSize = true;
        this.sendToNameLabelValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.sendToNameLabelValue.Location = new System.Drawing.Point(189, 7);
        this.sendToNameLabelValue.Name = "sendToNameLabelValue";
        this.sendToNameLabelValue.Size = new System.Drawing.Size(11, 13);
        this.sendToNameLabelValue.TabIndex = 10;
        this.sendToNameLabelValue.Text = "-";
        // 
        // sendToTypeLabelValue
        // 
        this.sendToTypeLabelValue.AutoSize = true;
        this.sendToTypeLabelValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.sendToTypeLabelValue.Location = new System.Drawing.Point(60, 7);
        this.sendToTypeLabelValue.Name = "sendToTypeLabelValue";
        this.sendToTypeLabelValue.Size = new System.Drawing.Size(11, 13);
        this.sendToTypeLabelValue.TabIndex = 11;
        this.sendToTypeLabelValue.Text = "-";
        // 
        // sendToTypeLabelText
        // 
        this.sendToTypeLabelText.AutoSize = true;
        this.sendToTypeLabelText.Location = new System.Drawing.Point(9, 7);
        this.sendToTypeLabelText.Name = "sendToTypeLabelText";
        this.sendToTypeLabelText.Size = new System.Drawing.Size(51, 13);
        this.sendToTypeLabelText.TabIndex = 12;
        this.sendToTypeLabelText.Text = "Send To:";
        // 
        // sendToNameLabelText
        // 
        this.sendToNameLabelText.AutoSize = true;
        this.sendToNameLabelText.Location = new System.Drawing.Point(151, 7);
        this.sendToNameLabelText.Name = "sendToNameLabelText";
        this.sendToNameLabelText.Size = new System.Drawing.Size(38, 13);
        this.sendToNameLabelText.TabIndex = 13;
        this.sendToNameLabelText.Text = "Name:";
        // 
        // sendMessageTextBox
        // 
        this.sendMessageTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.sendMessageTextBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
        this.sendMessageTextBox.Location = new System.Drawing.Point(3, 238);
        this.sendMessageTextBox.MaxLength = 99;
        this.sendMessageTextBox.Name = "sendMessageTextBox";
        this.sendMessageTextBox.Size = new System.Drawing.Size(494, 19);
        this.sendMessageTextBox.TabIndex = 8;
        this.sendMessageTextBox.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
        this.sendMessageTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.sendMessageTextBox_KeyUp);
        // 
        // sendButton
        // 
        this.sendButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.sendButton.Location = new System.Drawing.Point(503, 218);
        this.sendButton.Name = "sendButton";
        this.sendButton.Size = new System.Drawing.Size(100, 40);
        this.sendButton.TabIndex = 6;
        this.sendButton.Text = "Send";
        this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
        // 
        // conversationControl
        // 
        this.conversationControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.conversationControl.Location = new System.Drawing.Point(3, 32);
        this.conversationControl.Name = "conversationControl";
        this.conversationControl.Size = new System.Drawing.Size(600, 181);
        this.conversationControl.TabIndex = 17;
        // 
        // ChatUserControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.conversationControl);
        this.Controls.Add(this.ultraLabel2);
        this.Controls.Add(this.lblMessageSize);
        this.Controls.Add(this.priorityComboBox);
        this.Controls.Add(this.priorityLabel);
        this.Controls.Add(this.sendToNameLabelValue);
        this.Controls.Add(this.sendToTypeLabelValue);
        this.Controls.Add(this.sendToTypeLabelText);
        this.Controls.Add(this.sendToNameLabelText);
        this.Controls.Add(this.sendMessageTextBox);
        this.Controls.Add(this.sendButton);
        this.Name = "ChatUserControl";
        this.Size = new System.Drawing.Size(611, 263);
        this.Tag = "panel";
        ((System.ComponentModel.ISupportInitialize)(this.sendMessageTextBox)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
}
