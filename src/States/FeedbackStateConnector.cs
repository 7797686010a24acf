/*
 * Links the feedback screen's widgets to its state. Awake hooks the return and send buttons to
 * delegate fields that the state assigns later, and a click does nothing while its delegate is
 * null.
 */
using Common.Managers.States.UI;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
    public class FeedbackStateConnector : UIConnector
    {
        public delegate void OnClick();
        
        public delegate void OnSendButtonClicked(string feedback);
        
        public Button returnButton;
        
        public InputField feedbackInputField;
        public Button sendButton;
        
        public OnSendButtonClicked onSendButtonClicked;
        
        public OnClick onReturnButtonClicked;
        
        private void Awake()
        {
            returnButton.onClick.AddListener(() =>
            {
                if(onReturnButtonClicked != null)
                {
                    onReturnButtonClicked();
                }
            });
            
            sendButton.onClick.AddListener(() =>
            {
                if(onSendButtonClicked != null)
                {
                    // The text is read when the button is clicked, so the callback gets whatever
                    // has been typed at that moment, which may be an empty string.
                    onSendButtonClicked(feedbackInputField.text);
                }
            });
        }
    }
}
