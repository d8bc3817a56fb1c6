-- The empty database the program starts from. Column order matters: the code reads rows by
-- position. The types are names that both Jet and SQLite take.
CREATE TABLE Company (CompanyID TEXT(50), CompanyName TEXT(255), [Password] TEXT(50), DBVersion INT,
  SetupDone BIT DEFAULT 0, NextVoucherNumber INT, VoucherNumberPrefix TEXT(50), Address1 TEXT(255),
  Address2 TEXT(255), Phone TEXT(50), Fax TEXT(50), Mobile TEXT(50), Email TEXT(255), Website TEXT(255),
  PrintVoucher BIT DEFAULT 0, CurrencyName TEXT(50), CurrencyChangeName TEXT(50), HeaderImage IMAGE,
  VoucherPrintTopMargin INT, VoucherPrintCompanyName BIT DEFAULT 0, VoucherPrintHeader BIT DEFAULT 0);

CREATE TABLE Account (AccountName TEXT(255), AccountNumber TEXT(50), Bank TEXT(255), [Note] TEXT(255),
  TemplateID TEXT(50));

CREATE TABLE Checkbook (CheckbookID TEXT(50), CheckbookName TEXT(255), AccountID TEXT(255),
  StartNumber INT, EndNumber INT, [Note] TEXT(255), Closed BIT DEFAULT 0, TemplateID TEXT(50),
  NextNumber INT);

CREATE TABLE Cheque (CheckNumber INT, CheckbookID TEXT(50), CheckDate DATETIME, PayeeID TEXT(50),
  IssueDate DATETIME, Status TEXT(50), AmountInWords TEXT(255), Amount CURRENCY, CheckPayTo TEXT(255),
  Being TEXT(255), NameOnVoucher TEXT(255), VoucherNumber TEXT(50), ExpenseID TEXT(50), Note1 TEXT(255),
  Note2 TEXT(255), ACPayeeOnly BIT DEFAULT 0, NonNego BIT DEFAULT 0, PrintVoucher BIT DEFAULT 0);

CREATE TABLE Payee (PayeeID TEXT(50), PayeeName TEXT(255), NameOnCheck TEXT(255), Phone TEXT(50),
  [Note] TEXT(255));

CREATE TABLE Expense (ExpenseID TEXT(50), ExpenseName TEXT(255));

CREATE TABLE PrintTemplate (TemplateID TEXT(50), TemplateName TEXT(255),
  DateLeft INT, DateTop INT, DateWidth INT, DateHeight INT, DateFontName TEXT(50), DateFontSize REAL, DateFontBold BIT DEFAULT 0, DateFontItalic BIT DEFAULT 0,
  PayeeLeft INT, PayeeTop INT, PayeeWidth INT, PayeeHeight INT, PayeeFontName TEXT(50), PayeeFontSize REAL, PayeeFontBold BIT DEFAULT 0, PayeeFontItalic BIT DEFAULT 0,
  AmountLeft INT, AmountTop INT, AmountWidth INT, AmountHeight INT, AmountFontName TEXT(50), AmountFontSize REAL, AmountFontBold BIT DEFAULT 0, AmountFontItalic BIT DEFAULT 0,
  AWord1Left INT, AWord1Top INT, AWord1Width INT, AWord1Height INT, AWord1FontName TEXT(50), AWord1FontSize REAL, AWord1FontBold BIT DEFAULT 0, AWord1FontItalic BIT DEFAULT 0,
  AWord2Left INT, AWord2Top INT, AWord2Width INT, AWord2Height INT, AWord2FontName TEXT(50), AWord2FontSize REAL, AWord2FontBold BIT DEFAULT 0, AWord2FontItalic BIT DEFAULT 0,
  StampLeft INT, StampTop INT, StampWidth INT, StampHeight INT, Stamp2Left INT, Stamp2Top INT, Stamp2Width INT, Stamp2Height INT,
  TopMargin INT, LeftMargin INT);

INSERT INTO Company (CompanyID, CompanyName, [Password], DBVersion, NextVoucherNumber, VoucherNumberPrefix,
  CurrencyName, CurrencyChangeName, VoucherPrintTopMargin)
  VALUES ('1', '', '', 2, 1, '', '', '', 0);
