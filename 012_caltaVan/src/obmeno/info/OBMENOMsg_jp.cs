/*
 * Builds the Japanese message table: the base class constructor runs first, then Japanese text is
 * stored under string keys through the inherited indexer. Keys fall into dotted groups such as
 * ASP., Error., Msg., PQ., Lookup., Func. and ViewProductIPO., so each screen or error path looks
 * up its texts by area plus sub key. Many values are composite format strings with {0}, {1} or {2}
 * placeholders. If they are filled with String.Format, the caller must pass at least one more
 * argument than the highest index, or a FormatException is thrown. All entries are written inside
 * the constructor, so they are in place once construction returns and no other call order is
 * needed.
 */
using System;

namespace obmeno.info
{
    /// <summary>日本語メッセージアクセスヘルパー</summary>
    public class OBMENOMsg_jp : OBMENOMsg_eng
    {
        /// <summary>
        /// Runs the base constructor before any assignment here, so whatever the base class stores
        /// is set up first and every key below is written after it. If the indexer's setter
        /// replaces an existing entry, a key set both there and here returns the Japanese text
        /// given here.
        /// </summary>
        public OBMENOMsg_jp()
            : base()
        {
            // Keys are stored as exact strings, so a lookup must spell the page name and sub key,
            // such as ASP.FundDeposit.Complete, character for character as written here to reach
            // this text.
            this["ASP.FundDeposit"] = "資金の預け";
            // The \n escape puts a line break between the two sentences, so the notice shows on
            // two lines wherever the displaying control renders newlines.
            this["ASP.FundDeposit.Complete"] = "入金通知を受け取りました。\n口座への入金は銀行との確認後となります。";
            this["ASP.FundDeposit.DepositMethod"] = "入金方法";
            this["ASP.FundDeposit.Remark"] = "「備考」欄に入金時間、連絡電話番号を入力してください。";
            this["ASP.FundWithdraw"] = "資金の引出";
            this["ASP.FundWithdraw.Complete"] = "資金引き出し請求を受け取りました";
            this["ASP.FundWithdraw.MaxAmt"] = "引き出し額上限";
            this["ASP.FundWithdraw.Withdraw"] = "引き出し";
            this["ASP.FundWithdraw.WithdrawAll"] = "全額引き出し";
            this["ASP.IPOInput.Complete"] = "IPO応募申込が送信されました";
            this["ASP.IPOInput.Existed"] = "このIPOへの申込がなされました。申込の変更やキャンセルなさる際には、\n弊社カスタマーサービスにご連絡ください。";
            // The percent sign after the placeholder is literal text, so an argument of 100 gives
            // "100%融資".
            this["ASP.IPOInput.FullLoan"] = "{0}%融資";
            this["ASP.IPOInput.LoanAmt"] = "カスタム融資額";
            // The argument lands inside the full-width brackets after the colon, so passing 50
            // gives "（融資が必要な場合：50）".
            this["ASP.IPOInput.LoanCharge"] = "（融資が必要な場合：{0}）";
            this["ASP.IPOInput.LoanRatio"] = "カスタム融資比率";
            this["ASP.IPOInput.NeedFinancing"] = "融資";
            this["ASP.IPOInput.NoLoan"] = "融資は必要ではありません";
            this["ASP.IPOInput.Prospectuses"] = "（目論見書）";
            // The count argument comes first in the sentence, so passing 3 gives
            // "3件のIPOへの申込がなされました".
            this["ASP.IPOList.Applied"] = "{0}件のIPOへの申込がなされました";
            // Same single-count pattern as the key above; passing 0 gives "現在、e-IPO利用可能な商品は0件です".
            this["ASP.IPOList.PendingIPO"] = "現在、e-IPO利用可能な商品は{0}件です";
            this["ASP.IPOList.Remark"] = "注意：上記のデータはすべて参考のものです。実際のデータは取引明細をご覧ください。";
            // The \n splits the expiry warning from the instruction to change the password, giving
            // two display lines.
            this["ASP.Login.AlertChangePassword"] = "インターネット・トレーディングのログインパスワードが間もなく失効します。\n「プロフィール管理－パスワード」でパスワードを変更してください。";
            this["ASP.ResetPwd"] = "パスワードの変更";
            this["ASP.ResetPwd.InvalidUserOrEmail"] = "ログインIDが無効か、電子メールが登録されていません";
            this["AspxMainFrame.Title"]                                           = "インターネットトレーディング・システム";
            this[""] = "";
            this["Attachment"] = "添付";
            this["AttachmentFrom"] = "添付元";
            this["AvailAmt"] = "ご利用可能な金額";
            // {0} follows the label with no separator, so any space or brackets between label and
            // value have to come from the argument itself.
            this["AvailBaseAmt"] = "ご利用可能な金額{0}";
            this["AvailQty"] = "ご利用可能な量";
            this["AvgPrice"] = "平均価格";
            this[""] = "";
            this["Bal"] = "残高";
            // The trailing question mark is part of the key, so a lookup for BaseCcy without it
            // does not reach this entry.
            this["BaseCcy?"] = "基準通貨";
            this["Bcc"] = "Bcc";
            this["BelongToUserGroup"] = "ユーザー・グループに属しています";
            this["Branch"] = "支店";
            this["Browser"] = "ブラウザ";
            this["BusinessDate"] = "処理日";
            this["Cancel"] = "取消";
            this["CancelTime"] = "時間を取り消します";
            this["CancelUser"] = "ユーザを取り消します";
            this["Cash"] = "現金";
            this["Cc"] = "Cc";
            this["Ccy"] = "通貨";
            this["CcyCode"] = "通貨コード";
            this["ChineseName"] = "ご氏名（漢字）";
            this["Clear"] = "クリア";
            this["Client"] = "顧客";
            this["ClientCode"] = "顧客コード";
            this["ClientName"] = "顧客名";
            this["CloseDate"] = "締切日";
            this["Code"] = "コード";
            this["CompanyName"] = "会社名";
            this["Confirmation"] = "確認";
            this["ConfirmTime"] = "時間を確認します";
            this["ConfirmUser"] = "ユーザーを確認します";
            this["ContactPerson"] = "連絡先";
            this["Content"] = "内容";
            this["Cost"] = "コスト";
            this["Credit"] = "信用";
            this["DataType"] = "データ・タイプ";
            this["Date"] = "日付";
            this["DateOfBirth"] = "生年月日";
            this["Day"] = "日";
            this["DefaultEmailFrom"] = "アドレスからのデフォルト電子メール";
            this["Delete"] = "削除";
            this["Disclaimer"] = "免責事項";
            this["Email"] = "電子メール";
            this["EndOfReport"] = "***レポート末尾***";
            this["EndTime"] = "終了期間";
            // Error. entries with placeholders expect the caller to supply the variable parts;
            // here {0} receives the service hours text shown in the middle of the sentence.
            this["Error.BeyondServiceHour"] = "入力が受け付けられませんでした。弊社の営業時間は{0}です。次の営業日の営業時間中にもう一度お試しください。";
            this["Error.BSSDisconnection"] = "BSS/OGネットワークの切断が検出されました({0})。直ちにシステム管理者に電話してください";
            this["Error.BSSError"] = "エラー: {0}";
            this["Error.CaccBuyDisallowed"] = "この顧客({0})には買い注文を出すことが認められていません";
            this["Error.CaccSellDisallowed"] = "この顧客({0})には売り注文を出すことが認められていません";
            this["Error.CannotUpdateProcessingOrder"] = "注文処理の更新/取消ができませんでした。しばらくしてから、再びお試しください";
            this["Error.CannotUupdateMultipleOrders"] = "異なる顧客の複数の顧客、商品、あるいは売り/買いの注文を更新することができませんでした";
            this["Error.CompletedCR"] = "変更の請求はすでに処理されました";
            this["Error.ConcurrencyDbUpdate"] = "呼び出し後に記録が更新されました。保存は中止されました";
            this["Error.ConfirmWarning"] = "警告を確認してください";
            this["Error.DifferentPwd"] = "最初に入力するパスワードと再入力するパスワードは同じでなければなりません";
            this["Error.DisallowOrderQtyIncrease"] = "注文量の増加は認められていません";
            this["Error.DisallowRecAdd"] = "記録の追加は認められていません";
            this["Error.DisallowRecDelete"] = "記録の削除・取消は認められていません";
            this["Error.DisallowRecEdit"] = "記録の編集・改変は認められていません";
            this["Error.DuplicateIPOOrder"] = "保存が失敗しました。この顧客については、すでに確認済みのIPO申込があります";
            // {0} takes the login that was found logged in twice, and the message then states that
            // the system will close itself shortly.
            this["Error.DuplicateLogin"] = "{0}について同時ログインが検出されました。しばらく後にシステムは自動終了します";
            this["Error.DuplicateLoginId"] = "このログインIDは別のユーザーがすでに使っています。新しいログインIDを入力してください";
            this["Error.DuplicateRecord"] = "重複する記録がありました";
            this["Error.EnableMandatoryLimit"] = "{0}が起動している必要があります";
            this["Error.ExceedMaxIVRClientNo"] = "認められているIVRSクライアントの上限は{0}名です";
            this["Error.ExceedMaxWindow"] = "この機能については{0}までしかウィンドウを開くことができません";
            this["Error.ExchangeNoOrderUpdate"] = "この取引所は注文の更新をサポートしていません";
            this["Error.ExecQty>Qty"] = "実行の数量の合計は注文の数量を上回ることができません";
            this["Error.FeatureNotEnabled"] = "この機能は起動されていません";
            this["Error.FeatureUnderConstruction"] = "この機能は近くご利用可能になる予定です";
            this["Error.ForceLogout"] = "システム管理者のよって強制的にログアウトされました。システムはしばらく後に自動的に終了します";
            this["Error.FunctionNotAccessible"] = "機能{0}へのアクセス権がありません";
            this["Error.InactiveUserLogin"] = "長期（{0}日）にわたってログインなさらなかったため、ログインが拒絶されました";
            this["Error.InsufficientApprovalLevel"] = "ユーザーの認証権レベルがこの注文を承認するには不十分です（顧客{0}）";
            this["Error.InsufficientDailyApprovalLevel"] = "ユーザーの認証権レベルがこの注文を承認するには不十分です（毎日類型{0}）";
            this["Error.InsufficientFundToApply"] = "この顧客{0}は使用可能な資金が不十分です";
            this["Error.InsufficientFundToWithdraw"] = "引き出し可能な資金（{0}）がないか、不十分です";
            this["Error.InvalidApplicationClass"] = "アプリケーションのセットアップ上の問題";
            this["Error.InvalidFieldValue"] = "フィールドの数値が無効です";
            this["Error.InvalidIPOAppQty"] = "申請数量（{0}）が無効です";
            this["Error.InvalidLogin"] = "無効なログインが検出されました。再びログインしてください";
            this["Error.InvalidLoginSession"] = "無効なセキュリティ・セッションです：{0}\n再びログインしてください";
            // {1} comes before {0} in the Japanese word order, but arguments still bind by index:
            // with ("取消", "約定済") the text reads "約定済の注文では取消のアクションを実行できません".
            this["Error.InvalidOrderAction"] = "{1}の注文では{0}のアクションを実行できません";
            this["Error.InvalidUserOrPassword"] = "ユーザー・コードかパスワードが無効です";
            this["Error.InvalidValue"] = "{0}について有効な数値を入力してください";
            // The \n followed by a space starts the application period on its own indented line;
            // {0} is the start and {1} the end of the period.
            this["Error.IPOAppClosed"] = "申込が拒絶されました。このIPOの申込期間は\n {0}から{1}です";
            this["Error.IPOClosed"] = "IPOの申込受付は終了しました。終了時間は{0}です";
            // Same two-argument layout as Error.IPOAppClosed, with {0} as start and {1} as end of
            // the loan application period.
            this["Error.IPOLoanClosed"] = "申込が拒絶されました。信用取引の申込期間は\n {0}から{1}です";
            this["Error.IPOLoanUsed"] = "このIPO申込用の融資は全額貸し出されました。融資受付は認められていません";
            this["Error.IVRSTradingNotEnabled"] = "IVRS取引が起動していません";
            // As with Error.InvalidOrderAction, {1} appears before {0} in the sentence, so callers
            // keep the argument order by index, not by reading order.
            this["Error.MandatoryLimit"] = "{1}を下回る数値で{0}を設定してください。";
            this["Error.MaxQty"] = "受付数量の上限は{0}です";
            // Needs two arguments; with (1000, 10) the tail reads "入金額の下限は1000（10%)です", the
            // percent sign being literal.
            this["Error.MinDeposit"] = "入金額が少なすぎます。入金額の下限は{0}（{1}%)です";
            // With ("パスワード", 6) this yields "パスワードは少なくとも6桁でなければなりません".
            this["Error.MinDigitLength"] = "{0}は少なくとも{1}桁でなければなりません";
            this["Error.NoChanges"] = "保存すべき変更はありません";
            this["Error.NoFaxNumber"] = "ファックス番号を入力してください";
            this["Error.NoFile"] = "ファイルが見つかりません";
            // The \n breaks the reason from the suggested alternative of entering a limit order.
            this["Error.NoMarketOrderForNoNominal"] = "この商品には現値がないため、リスク上の問題から成り行き注文を出すことができません。\nしばらく後に再びお試しになるか、指値注文を入力してください";
            this["Error.NoMWSRefNo"] = "MWS注文の注文番号がありません";
            this["Error.NonAlphaNumeric"] = "{0}には半角英数字以外は使えません";
            this["Error.NoOrderCancel"] = "注意！{0}の間には注文を取り消すことができません。しばらくしてから再びお試しください";
            this["Error.NoOrderUpdate"] = "注意！{0}の間には注文を変更することができません。しばらくしてから再びお試しください";
            this["Error.NoRecordFound"] = "記録が見つかりません";
            this["Error.NoRemoteInfo"] = "接続設定ファイルを読み込めません";
            this["Error.NoRowSelected"] = "列が選択されていません";
            this["Error.NoRowToEdit"] = "編集すべき列はありません";
            this["Error.NotActiveCacc"] = "顧客の口座は{0}です";
            this["Error.NotActiveProduct"] = "商品は{0}です";
            this["Error.NotActiveUser"] = "ユーザーは{0}です";
            this["Error.NotBusinessDate"] = "日付が今営業日でありません";
            this["Error.NotFound"] = "{0}が見つかりません";
            this["Error.NotHoldOrder"] = "保留の注文ではありません";
            this["Error.NotOutstandOrder"] = "注文は{0}です";
            this["Error.NotSupportedFeature"] = "システムはこの機能をサポートしていません";
            this["Error.NotSupportedReportExportFormat"] = "この報告書エクスポートのフォーマットはサポートされていません";
            this["Error.NullFieldValue"] = "フィールドを空白にすることはできません";
            this["Error.NullValue"] = "{0}を入力してください";
            this["Error.OAPIDisconnection"] = "OAPIネットワークの切断が検出されました（{0}）。直ちにシステム管理者に電話してください";
            this["Error.OneBaseCcy"] = "認められている基準通貨は１種類だけです";
            this["Error.OnlyAllowAddOnGroup"] = "グループへの記録の追加のみを認めます";
            this["Error.OnlyOrderCancelAllowed"] = "注文の更新は認められていません。注文を更新するには、まず取り消してから新しい注文を入力してください";
            // Uses the same "注文 {0} : {1}" layout as the Order key further down, so both produce
            // identical text for identical arguments.
            this["Error.OrderError"] = "注文 {0} : {1}";
            this["Error.OrderInputDisabled"] = "注文入力機能が起動されていません";
            this["Error.OrderNotFound"] = "注文がみつかりません";
            this["Error.PasswordExpired"] = "パスワードの有効期限が切れています";
            this["Error.PNSDisconnection"] = "HKExネットワーク切断が検出されました。注文と取引通知が遅れる可能性があります\n最新の注文状況についてはご利用の証券会社に電話で確認してください";
            this["Error.PNSError"] = "エラー: {0} ";
            this["Error.PNSTimeoutError"] = "PNSタイムアウト：最新の注文状況については、ご利用の証券会社に電話で確認してください";
            // Takes three arguments: {0} is placed in the first brackets and {1}/{2} are joined by
            // a slash, so (10.5, 10.4, 10.6) gives "現値（10.5）または買値・売値（10.4/10.6）".
            this["Error.PriceSpread"] = "注文価格が現値（{0}）または買値・売値（{1}/{2}）から離れすぎています";
            this["Error.ProBuyDisallowed"] = "この商品の買い注文を出すことは認められていません";
            this["Error.ProSellDisallowed"] = "この商品の売り注文を出すことは認められていません";
            this["Error.ProShortSellDisallowed"] = "この商品の空売りは認められていません";
            // {0} is the number of past passwords, read as an ordinal count, so passing 5 gives
            // "過去5つ目までの".
            this["Error.PwdInHistory"] = "過去{0}つ目までの古いパスワードと同じ新パスワードは使用できません";
            this["Error.Qty>Allocated"] = "割当数量の合計は、取引数量の合計を上回ることができません";
            // Three arguments: with ("数量", 1, 100) the text is "数量は1と100の間でなければなりません".
            this["Error.RangeValue"] = "{0}は{1}と{2}の間でなければなりません";
            this["Error.RequestTimeOut"] = "タイムアウト請求：最新の注文状況をトレーダーに電話で確認してください";
            this["Error.SelectOneReport"] = "レポートを１つだけ選択してください";
            this["Error.ServiceInitializing"] = "サーバーが初期化中です。しばらく後に再びお試しください";
            this["Error.SiteUnderTest"] = "通常の試験・メンテナンス中のため、システムは現在、使用不能です。しばらく後に再びお試しください";
            this["Error.TooManyPasswordFailure"] = "何度にもわたって間違ったパスワードが入力されました";
            this["Error.TooManyProduct"] = "商品が多すぎます";
            this["Error.TradeNotFound"] = "取引が見つかりません";
            this["Error.TradingNotEnabled"] = "このユーザーには取引が認められていません";
            this["Error.UnauthorizedIP"] = "ネットワーク・アドレスにこのステーションを通じてシステムにアクセスする権限がありません";
            this["Error.UnauthorizedUser"] = "ユーザーにはこのステーションを通じてシステムにアクセスする権限がありません";
            this["Error.UnknownOrder"] = "未知の注文状況です。注文の更新・取消・問い合わせをするには、トレーダーに電話してください";
            this["Error.UserEqualPassword"] = "パスワードはユーザーコードと同じであってはいけません";
            this["Error.UserNotManageCacc"] = "現在のユーザーはこの顧客口座を管理しません";
            // The symbols <, = and > are part of these keys, so lookups must reproduce them
            // exactly.
            this["Error.Value<=0"] = "{0} は0を上回る必要があります";
            this["Error.Value1<=Value2"] = "{0}は{1}以下である必要があります";
            this["Error.Value1>=Value2"] = "{0}は{1}以上である必要があります";
            this["Error.Value1>Value2"] = "{0}は{1}を上回る必要があります";
            this["Error.ValueAlreadyExists"] = "{0}はすでに存在します";
            // Three arguments, each on its own line after the \n breaks: {0} in the first
            // brackets, {1} after the server version label and {2} after the current version
            // label.
            this["Error.VersionNotSync"] = "バージョンが違います（{0}）サーバーバージョン：{1}\n現在のバージョン：{2}\nアプリケーションを再インストールしてください";
            // Same three-argument, three-line layout as Error.VersionNotSync, with {1} as the
            // required version.
            this["Error.VersionTooOld"] = "バージョンが違います（{0}）必要なバージョン：{1}\n現在のバージョン：{2}\n今すぐにアップデートしてください";
            this["Error.ViolateTradingLimit"] = "{0}が不十分です。リクエストが拒絶されました";
            this["ErrorMsg"] = "エラーメッセージ";
            this["Exit"] = "終了期間";
            this["ExpiryDate"] = "有効期限（日付）";
            this["ExpiryDay"] = "期日";
            this["ExRate"] = "為替レート";
            this["Fee"] = "料金";
            this["File"] = "ファイル";
            this["Filename"] = "ファイル名";
            this["From"] = "から";
            this["HoldOrder"] = "保留";
            this["ID"] = "ID";
            this["Ignore"] = "無視します";
            this["Info"] = "情報";
            this["InputChannel"] = "チャンネル";
            this["InputDate"] = "入力期日";
            this["InputTime"] = "入力時間";
            this["InputUser"] = "入力ユーザー";
            this["Interest"] = "金利";
            this["InternetTrading"] = "インターネットトレーディング";
            this["IPAddress"] = "IPアドレス";
            this["IPO"]                                                            = "IPO株式";
            this["IPOActive"]                                                      = "受付中";
            this["IPOClosingTime"] = "IPO申込受付期限";
            this["IPOInfo"] = "IPO情報";
            this["IPOStock"] = "IPO銘柄コード";
            this["Language"] = "言語";
            this["Length"] = "長さ";
            this["Limit"] = "上限";
            this["LoanAmt"] = "融資額";
            this["LoanPercent"] = "信用取引%";
            this["LoanRatio"] = "融資%";
            this["Log"] = "ログ";
            this["LoginId"] = "ログインId";
            this["LotSize"] = "最小取引単位";
            this["LV"] = "信用取引利用可能額";
            this["MarginCreditRatio"] = "信用取引利用可能額の信用比率(%)";
            this["MarginExcess"] = "余剰の保証金";
            this["MarginRatio"] = "証拠金率";
            this["MarginReq"] = "必要な証拠金";
            this["Market"] = "市場価格";
            this["MobileNo"] = "連絡・携帯電話番号";
            this["Month"] = "月";
            // Msg. entries are confirmations and status texts; {0} takes the action name, so "保存"
            // gives "保存は完了しました".
            this["Msg.ActionCompleted"] = "{0}は完了しました";
            this["Msg.AdvancedSetting"] = "高度な設定";
            this["Msg.AlertChangePassword"] = "パスワードの有効期限が{0}に切れます。その日までにパスワードを変更してください";
            // The action in {0} is followed by "をしますか", so passing "削除" gives "削除をしますか".
            this["Msg.Ask"] = "{0}をしますか";
            // {0} is joined straight onto "全記録を", so passing "削除" gives "全記録を削除しますか".
            this["Msg.AskAllRec"] = "全記録を{0}しますか";
            this["Msg.AskClear"] = "クリアしますか";
            this["Msg.AskClearSetting"] = "設定を全てクリアしますか";
            this["Msg.AskContinue"] = "続けますか";
            this["Msg.AskDelete"] = "この記録を削除しますか";
            this["Msg.AskDeleteRow"] = "選択した列を削除しますか";
            this["Msg.AskLoadSetting"] = "以前のセッティングを読み込みますか";
            this["Msg.AskQuit"] = "終了しますか";
            this["Msg.AskReplace"] = "記録がすでに存在します。古いものと交換しますか";
            this["Msg.AskSave"] = "保存しますか";
            this["Msg.AskSelectedRec"] = "選択した記録を{0}しますか";
            this["Msg.CancelOrder"] = "選択した注文を取り消します";
            this["Msg.Completed"] = "作業が完了しました";
            this["Msg.DeleteCompleted"] = "削除しました";
            this["Msg.DesktopSettingCleared"] = "保存されたデスクトップ設定がすべて消去されます";
            this["Msg.EmailCompleted"] = "電子メールが送信されました";
            this["Msg.ExecSelectedOrder"] = "選択した注文を完全に実行する";
            this["Msg.ExportCompleted"] = "データがエクスポートされました";
            this["Msg.FaxCompleted"] = "ファックス・リクエストが送信されました。送信状況のチェックには、ファックスサービス画面をご覧ください";
            // The comma and semicolon named here are display text only; nothing in this table
            // splits or checks addresses.
            this["Msg.InputMultipleEmail"] = "(複数のアドレスの区切りには ','か' ; ' を使ってください）";
            this["Msg.LogoutCompleted"] = "ログアウトしました";
            // {0} sits on its own line between two \n breaks, so a multi-line error text passed in
            // stays separated from the question that follows.
            this["Msg.LogoutFail"] = "エラー\n{0}\nのためログアウトできません。どうあれ終了しますか";
            this["Msg.NoStationId"] = "（ステーションIdがありません。ここに入力してください）";
            this["Msg.NotBoardLot"] = "端数のある注文ですが、継続しますか";
            this["Msg.PasswordChanged"] = "パスワードが変更されました";
            this["Msg.PasswordGenerated"] = "パスワードが生成されました";
            this["Msg.PriceSpreadNominalPercentWarning"] = "注文価格が現値から離れすぎています(%)。継続します";
            this["Msg.PriceSpreadNominalWarning"] = "注文価格が現値から離れすぎています。継続します";
            this["Msg.PriceSpreadRangeWarning"] = "注文価格が買値・売値から離れすぎています。継続します";
            this["Msg.PrintActionRecorded"] = "印刷アクションが記録されました";
            // Passing 12 gives "12件の記録が見つかりました"; the same count pattern is used by Msg.RecUploaded
            // and Msg.RequestSent.
            this["Msg.RecFound"] = "{0}件の記録が見つかりました";
            this["Msg.ReconnectAllOrderJournal"] = "サーバーから切断されました。全ての注文ジャーナル上の接続ボタンをクリックしてください";
            this["Msg.RecUploaded"] = "{0}件の記録をアップロードしました";
            this["Msg.RejectOrder"] = "選択した注文を拒絶します";
            this["Msg.ReleaseHoldOrder"] = "選択された保留の注文を解除します";
            this["Msg.ReleaseProcessingOrder"] = "選択された処理中の注文を解除します";
            this["Msg.ReportGenerating"] = "レポートの生成中です。しばらくお待ちください";
            this["Msg.RequestSent"] = "{0} 件のリクエストが送信されました";
            this["Msg.SaveCompleted"] = "保存しました";
            this["Msg.ShowPortfolio"] = "ポートフォリオを表示します";
            this["Msg.TakeEffectAfterRestartServer"] = "注意：設定はサーバーの再起動後に有効になります";
            // The argument fills the first line and the continue question follows after the \n, so
            // the caller supplies the whole limit message as {0}.
            this["Msg.TradingLimitAlert"] = "{0}\n続けますか";
            // {0} names the limit that is short; the approval notice and the continue question end
            // up on separate lines.
            this["Msg.TradingLimitWarning"] = "{0}が不十分なため、注文には承認が必要です。\n続けますか";
            this["MV"] = "市場価格";
            this["Name"] = "名称";
            this["NetAmt"] = "正味金額";
            this["NetBal"] = "正味残高";
            this["NewPrice"] = "新しい価格";
            this["NewPwd"] = "新しいパスワード";
            this["NewQty"] = "新しい数量";
            this["News"] = "ニュース";
            this["Nominal"] = "現値";
            this["NoShortcutKey"] = "(ショートカットキーはありません)";
            this["NotifyLanguage"] = "(通知言語)";
            this["Open"] = "開く";
            this["OpenDate"] = "開始の日付";
            // Same format string as Error.OrderError, stored under a second key.
            this["Order"] = "注文 {0} : {1}";
            this["OrderCancelCRSubmitted"] = "注文 {0}の取消リクエストを提出しました";
            this["OrderCancelled"] = "注文{0}を取り消しました";
            this["OrderExpiryDate"] = "注文有効期限";
            this["OrderNo"] = "注文番号";
            this["OrderRouter"] = "注文ルーター";
            this["OrderStatusName"] = "注文状況の詳細";
            this["OrderSubmitted"] = "注文{0}を提出しました";
            this["OrderTrade"] = "注文の取引";
            this["OrderType"] = "注文タイプ";
            this["OrderUpdateCRSubmitted"] = "注文{0}の更新リクエストを提出しました";
            this["OrderUpdated"] = "注文{0}が更新されました";
            this["OtherContact"] = "その他の連絡先";
            this["OutstandBuy"] = "買い待ち";
            this["Outstanding"] = "余剰";
            this["OutstandingOrders"] = "待ち状態の注文";
            this["OutstandQty"] = "待ち状態の数量";
            this["OutstandSell"] = "売り待ち";
            this["OverLimit"] = "上限を上回る";
            this["Page"] = "ページ";
            this["PendingIPO"] = "処理待ちのIPO";
            this["PhoneNo"] = "電話番号";
            this["PL"] = "損益";
            // {0} takes the order number; the \n places the instruction on a second line.
            this["PNSInfo.DelayTrade"] = "遅延した注文・取引通知を取引所から受け取りました。\n注文状況をダブルクリックし、注文番号{0}についてMWSに数量を入力してください";
            // PQ. keys hold the quote field labels such as ask, bid, day high and day low.
            this["PQ.Ask"] = "売値";
            this["PQ.Bid"] = "買値";
            this["PQ.DayHigh"] = "日中高値";
            this["PQ.DayLow"] = "日中安値";
            this["PQ.DayOpen"] = "寄付値";
            this["PQ.PrevClose"] = "前日終値";
            this["PQ.Spread"] = "スプレッド";
            this["PQ.Strike"] = "権利行使価格";
            this["PQ.TransHist"] = "取引ログ";
            this["PQ.Turnover"] = "売買金額";
            this["PQ.Volume"] = "出来高";
            this["Price"] = "価格";
            // Both spellings are set to the same text, so a lookup yields 数量 whichever form a
            // caller passes, whether or not the indexer compares keys case-sensitively.
            this["Qty"] = "数量";
            this["QTY"] = "数量";
            this["Question"] = "質問";
            this["Rate"] = "レート";
            this["Record"] = "記録";
            this["RecordCount"] = "記録件数";
            this["Reference"] = "参照";
            this["RefNo"] = "参照番号";
            this["RejectReason"] = "拒絶の理由";
            this["Remark"] = "備考";
            this["ReportDirectory"] = "レポートディレクトリ";
            this["ReportFileName"] = "レポートのファイル名";
            this["Result"] = "結果";
            this["RetypePwd"] = "パスワードを再入力してください";
            this["RptAuditTrail.ControlID"] = "データ・タイプ";
            this["RptAuditTrail.Value"] = "データ値";
            this["Save"] = "保存";
            // {0} is the kind of item to select; passing "顧客" gives
            // "複数の顧客を選択してください（CTRL、ALTキーを使ってください）".
            this["SelectMulti"] = "複数の{0}を選択してください（CTRL、ALTキーを使ってください）";
            this["SelectSingle"] = "{0}を選択してください";
            this["Send"] = "送信";
            this["SendTo"] = "に送信";
            this["SendToAll"] = "全て送信";
            this["Server"] = "サーバー";
            this["Setting"] = "設定";
            this["ShortcutKey"] = "ショートカットキー";
            this["Site"] = "サイトId";
            this["SortBy"] = "によってソート";
            this["StartTime"] = "開始時間";
            this["Status"] = "状態";
            this["Subject"] = "タイトル";
            this["SubTotal"] = "小計";
            this["Summary"] = "サマリー";
            this["TestValue"] = "テスト値";
            this["Time"] = "時間";
            this["To"] = "受取人";
            this["TodayPL"] = "今日の損益";
            this["Total"] = "合計";
            this["TotalAmount"] = "合計金額";
            this["TotalAmt"] = "合計金額";
            this["TotalAvailCash"] = "現金";
            this["TotalCashAndMarginValue"] = "現金＋信用取引利用可能額";
            this["TotalCharges"] = "手数料合計";
            this["TotalMarginValue"] = "信用取引利用可能額";
            this["TotalMarketValue"] = "市場価格";
            this["TotalPortfolio"] = "ポートフォリオの価値";
            this["TotalQty"] = "数量合計";
            this["Trade"] = "取引";
            this["TradeDate"] = "取引日";
            this["Type"] = "注文タイプ";
            this["URL"] = "URL";
            this["Value"] = "値";
            this["Version"] = "バージョン";
            this["ViewClientAccTradeAlloc.TodayTrades"] = "今日の取引";
            this["ViewClientPosition.DayTrade"] = "デイトレード損益";
            this["ViewClientPosition.OtherInfo"] = "その他の情報";
            this["ViewClientPosition.Portfolio"] = "ポートフォリオ";
            this["ViewClientPosition.TodayOrders"] = "今日の注文";
            this["ViewClientPosition.TodayTrades"] = "今日の取引";
            this["ViewMarketNews.Finet"] = "情報はフィネット・ホールディングズ・リミテッドによって提供されます。\nCopyright c 1998-2007 フィネット・ホールディングズ・リミテッド。著作権保有。";
            this["ViewPendingOrdersByProduct.Title"] = "取引待ちの注文の問い合わせ{0}";
            this["ViewPNSConfig.Btn.SetNotReady"] = "デバイスを準備中に設定します";
            this["ViewPNSConfig.Btn.SetReady"] = "デバイスを運用中に設定します";
            // {0} is the device; the \n puts the note about pending orders on its own line.
            this["ViewPNSConfig.SetNotReady"] = "デバイス{0}を準備中と表示します\n注意：このデバイスで処理待ちとなっている全ての注文の状態を不明と表示します";
            this["ViewPNSConfig.SetReady"] = "デバイス{0}を運用中と表示しますか？";
            this["ViewProductIPO.AllotDate"] = "割当・返金日";
            this["ViewProductIPO.Alloted"] = "割当済";
            this["ViewProductIPO.Allotment"] = "割当";
            this["ViewProductIPO.AllotPrice"] = "割当価格";
            this["ViewProductIPO.Apply"] = "申込";
            this["ViewProductIPO.ApplyQty"] = "数量・金額テーブル";
            this["ViewProductIPO.CannotDeleteIPO"] = "このIPOへの申込があるため、削除できません";
            this["ViewProductIPO.Charge"] = "手数料合計";
            this["ViewProductIPO.CheckFundStartTime"] = "資金の開始時間をチェック";
            this["ViewProductIPO.eIPO"] = "ウェブe-IPO";
            this["ViewProductIPO.Fee"] = "手続手数料";
            this["ViewProductIPOAppDetail.BackOfficeIPO"] = "このIPOの申込はバックオフィスシステムで確認されます。バックオフィスシステムを使って削除してください";
            this["ViewProductIPOAppDetail.ConfirmedIPO"] = "確認済の申請の取消・変更はできません。取消・変更はクレジットオフィサーに依頼してください";
            // Func. keys hold function titles; they are looked up by the same exact-string rule as
            // every other key.
            this["Func.OBMENOWeb.OrderHistory"] = "注文履歴";
            this["ProductCode"] = "取引所";
            this["BlankForAll"] = "（空けておくと注文の株が表示）";
            this["Btn.Report"] = "レポート生成";
            this["Func.OBMENOWeb.TradeHistory"] = "取引履歴";
            // Btn.OK and Btn.Update, further down, are both given "確認", so the two buttons show
            // the same caption.
            this["Btn.OK"] = "確認";
            this["LedgerBal"] = "元帳残高";
            // Shares its text with OutstandBuy, so both labels display "買い待ち".
            this["UnsettledBuy"] = "買い待ち";
            this["BankAcc"] = "銀行の口座";
            // The three Lookup.CASH_IN_TYPE entries give display text for the suffixes IN_CHQ,
            // IN_OTHER and IN_TR; a suffix without an entry here has no Japanese text in this
            // table.
            this["Lookup.CASH_IN_TYPE.IN_CHQ"] = "小切手";
            this["Lookup.CASH_IN_TYPE.IN_OTHER"] = "その他";
            this["Lookup.CASH_IN_TYPE.IN_TR"] = "振替";
            // The spaces, equals sign and brackets belong to the key itself, so a lookup must pass
            // this whole string unchanged to get the cheque number label.
            this["ChequeNo = (IfAny)"] = "小切手の番号（適用であれば）";
            this["Product"] = "取引";
            this["Btn.Apply"] = "申請";
            this["Func.OBMENO.IPOInput"] = "新規株式公開の株数を入力";
            this["ApplyQty"] = "申請の株数";
            this["ApplyAmt"] = "申請の金額";
            this["ViewProductIPO.MarginEndTime"] = "ローン終了時刻";
            this["MaxLoanRatio"] = "最高のローン利率";
            // Sits in the ViewProductIPO. group with MarginEndTime above, while MaxLoanRatio
            // between them has no group prefix, so each key must be looked up exactly as written.
            this["ViewProductIPO.InterestRate"] = "貸出金利";
            this["Func.OBMENO.SetupClientAcc"] = "客様の口座";
            this["ClientAcc"] = "口座番号";
            this["DisableNotifyMsg"] = "実時間の注文お知らせメッセージを受取りません";
            this["Btn.Update"] = "確認";
            // Func.SYS.ChangePassword has the same text as ASP.ResetPwd, so the function title and
            // the page title match.
            this["Func.SYS.ChangePassword"] = "パスワードの変更";
            this["User"] = "ユーザID";
            this["OldPwd"] = "古いパスワード";
            this["Btn.Export"] = "エクスポート";
            this[""] = "";
        }
    }
}
