/*
 * Support ticket page. It fills a category dropdown from a fixed table and mirrors the user's ID,
 * name and email whenever the user model changes while the page is enabled. It validates the email
 * as it is typed, and on submit checks email, message and category before sending a RequestSupport
 * action with the chosen entry's IDs. The dropdown index is used directly as the index into the
 * category table, so the two must stay in the same order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using Debug = drataVio.core.Logger;

namespace prefabs {
  public class SupportPage : Page {
    public Text textUsername;
    public Text textUserID;
    public InputField inputMail;
    public Image mailErrorFrame;
    public InputField inputMessage;
    public Dropdown categories;

    public Button btnSend;
    
    private bool _requestRunning;
    
    /// <summary>
    /// One dropdown entry: the text shown, plus the category and subcategory IDs sent with the
    /// ticket.
    /// </summary>
    private struct Category {
      public readonly int catID;
      public readonly int subID;
      public readonly string text;

      public Category(int catID, int subID, string text) {
        this.catID = catID;
        this.subID = subID;
        this.text = text;
      }
    }

    private Category[] _categories;

    public override string GetTitle() {
      return Models.i18n.Get("support.page.title");
    }

    void Awake() {
      // Index 0 is the placeholder that submit rejects. Each group header is uppercased and shares
      // its IDs with the group's last indented entry, so picking either sends the same pair, for
      // example 49 and 9.
      _categories = new[] {
        new Category(-1, -1, Models.i18n.Get("pleaseChoose")),
        new Category(49, 9, Models.i18n.Get("49").ToUpper()),
        new Category(49, 10, "  " + Models.i18n.Get("10")),
        new Category(49, 11, "  " + Models.i18n.Get("11")),
        new Category(49, 12, "  " + Models.i18n.Get("12")),
        new Category(49, 13, "  " + Models.i18n.Get("13")),
        new Category(49, 9, "  " + Models.i18n.Get("9")),
        new Category(50, 9, Models.i18n.Get("50").ToUpper()),
        new Category(50, 14, "  " + Models.i18n.Get("14")),
        new Category(50, 15, "  " + Models.i18n.Get("15")),
        new Category(50, 16, "  " + Models.i18n.Get("16")),
        new Category(50, 18, "  " + Models.i18n.Get("18")),
        new Category(50, 9, "  " + Models.i18n.Get("9")),
        new Category(52, 52, Models.i18n.Get("52").ToUpper()),
        new Category(52, 51, "  " + Models.i18n.Get("51")),
        new Category(52, 53, "  " + Models.i18n.Get("53")),
        new Category(52, 54, "  " + Models.i18n.Get("54")),
        new Category(52, 52, "  " + Models.i18n.Get("52")),
      };

      // Options are built in the same order as _categories, which OnSubmitTicketClick relies on
      // when it indexes by categories.value.
      categories.options = _categories.Select(v => new Dropdown.OptionData(v.text)).ToList();
    }

    void OnEnable() {
      ChangeEventSource<User>.Changed += OnUserChanged;
    }

    void OnDisable() {
      ChangeEventSource<User>.Changed -= OnUserChanged;
    }

    void OnUserChanged() {
      textUserID.text = Models.user.userID.ToString();
      textUsername.text = Models.user.name;

      // A null email leaves whatever is already typed in the field.
      if(Models.user.email != null) {
        inputMail.text = Models.user.email;
      }
    }

    /// <summary>
    /// The error frame shows only when validation is due and fails. The send button stays disabled
    /// while a request runs, while the address is invalid, and before validation is due.
    /// </summary>
    public void OnEmailInputChanged() {
      bool shouldValidate = Utilities.ShouldValidateEmail(inputMail.text);
      bool isValid = shouldValidate && Utilities.IsValidEmail(inputMail.text);

      mailErrorFrame.SetActive(shouldValidate && !isValid);
      btnSend.interactable = isValid && !_requestRunning;
    }

    /// <summary>
    /// The checks run in the order email, message, category; the first failure shows its error and
    /// stops.
    /// </summary>
    public void OnSubmitTicketClick() {
      if(!Utilities.IsValidEmail(inputMail.text)) {
        Dialog.Error(Models.i18n.Get("support.missingMail"));
        return;
      }

      if(inputMessage.text.Length == 0) {
        Dialog.Error(Models.i18n.Get("support.enterMessage"));
        return;
      }

      if(categories.value == 0) {
        Dialog.Error(Models.i18n.Get("support.chooseSubject"));
        return;
      }

      var category = _categories[categories.value];
      // Set before the request and cleared in the result callback after the confirmation dialog
      // opens. That dialog's OK resets the message and the category but keeps the email.
      _requestRunning = true;

      new RequestSupport(new ActionButton(btnSend), inputMail.text, category.catID, category.subID, inputMessage.text)
        .Run(result => {
          Dialog.Show(Models.i18n.Get("support.page.ticket.title"),
                      Models.i18n.Get("support.page.ticket.sent"),
                      Models.i18n.Get("ok"),
                      () => {
                        inputMessage.text = string.Empty;
                        categories.value = 0;
                      });
          _requestRunning = false;
        });
    }
  }
}
