CREATE TABLE Vendors (
    VendorID INT IDENTITY(1,1) PRIMARY KEY,
    CompanyName NVARCHAR(100),
    Address NVARCHAR(255),
    City NVARCHAR(50),
    State NVARCHAR(50),
    PostalCode NVARCHAR(20),
    Country NVARCHAR(50),
    MainBusinessLine NVARCHAR(30),
    MainFaxLine NVARCHAR(30),
    WWW NVARCHAR(255),
    CancellationPolicy NVARCHAR(1000),
    Specialties NVARCHAR(1000),
    Notes NVARCHAR(4000),
    Tax NVARCHAR(20),
    Tip NVARCHAR(20),
    AvgPrice NVARCHAR(20),
    PerUnit NVARCHAR(50),
    System NVARCHAR(50),
    MyCompany NVARCHAR(10),
    FontName NVARCHAR(50),
    FontSize NVARCHAR(10),
    FontBold NVARCHAR(10),
    FontItalic NVARCHAR(10),
    FontColor NVARCHAR(20),
    ReportFooter NVARCHAR(1000)
);

CREATE TABLE Contacts (
    ContactID INT IDENTITY(1,1) PRIMARY KEY,
    VendorID INT,
    Title NVARCHAR(50),
    FirstName NVARCHAR(50),
    MiddleName NVARCHAR(50),
    LastName NVARCHAR(50),
    Suffix NVARCHAR(20),
    Phone NVARCHAR(30),
    Fax NVARCHAR(30),
    Mobile NVARCHAR(30),
    Pager NVARCHAR(30),
    EMail NVARCHAR(100),
    JobTitle NVARCHAR(100),
    NickName NVARCHAR(50),
    ContactNotes NVARCHAR(4000),
    ReportOrder NVARCHAR(10),
    ContactPic NVARCHAR(255)
);

CREATE TABLE Categories (
    CategoryID INT IDENTITY(1,1) PRIMARY KEY,
    Category NVARCHAR(100)
);

CREATE TABLE VendorCategories (
    VendorID INT,
    CategoryID INT
);
