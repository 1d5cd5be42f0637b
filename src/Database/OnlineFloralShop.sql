-- Tables and stored procedures of OnlineFloralShop, in MariaDB's dialect.
-- Parameters keep the callers' order; their names take a "p" so that they never stand for a column.

CREATE TABLE Categories (
    CategoryId INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(100) NOT NULL
);

CREATE TABLE Products (
    ProductId INT AUTO_INCREMENT PRIMARY KEY,
    CategoryId INT NOT NULL REFERENCES Categories (CategoryId),
    Name VARCHAR(100) NOT NULL,
    Price DECIMAL(10, 2) NOT NULL,
    Description VARCHAR(1000)
);

CREATE TABLE Reviews (
    ReviewId INT AUTO_INCREMENT PRIMARY KEY,
    ProductId INT NOT NULL REFERENCES Products (ProductId),
    Author VARCHAR(100) NOT NULL,
    Email VARCHAR(100),
    Content VARCHAR(2000) NOT NULL,
    Date DATETIME NOT NULL DEFAULT NOW()
);

CREATE TABLE Locations (
    LocationId INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(100) NOT NULL
);

CREATE TABLE Messages (
    MessageId INT AUTO_INCREMENT PRIMARY KEY,
    CategoryId INT NOT NULL REFERENCES Categories (CategoryId),
    Content VARCHAR(500) NOT NULL
);

CREATE TABLE Customers (
    UserId VARCHAR(36) PRIMARY KEY,
    UserName VARCHAR(50) NOT NULL UNIQUE,
    Email VARCHAR(100),
    IsApproved BOOLEAN NOT NULL
);

CREATE TABLE Orders (
    OrderId INT AUTO_INCREMENT PRIMARY KEY,
    UserName VARCHAR(50) NOT NULL,
    Time DATETIME NOT NULL,
    Name VARCHAR(100) NOT NULL,
    Address VARCHAR(200) NOT NULL,
    LocationId INT NOT NULL,
    Email VARCHAR(100),
    Sex VARCHAR(10),
    Phone VARCHAR(20),
    MessageContent VARCHAR(500),
    CardNumber VARCHAR(30)
);

CREATE TABLE OrderDetails (
    OrderId INT NOT NULL REFERENCES Orders (OrderId),
    ProductId INT NOT NULL REFERENCES Products (ProductId),
    Quantity INT NOT NULL,
    Price DECIMAL(10, 2) NOT NULL,
    PRIMARY KEY (OrderId, ProductId)
);

DELIMITER //

-- Catalog
CREATE PROCEDURE GetAllCategories()
    SELECT * FROM Categories ORDER BY CategoryId //
CREATE PROCEDURE GetCategoriesByCategoryId(pCategoryId INT)
    SELECT * FROM Categories WHERE CategoryId = pCategoryId //

CREATE PROCEDURE GetAllProducts(pOrderBy VARCHAR(20))
    SELECT * FROM Products
    ORDER BY CASE pOrderBy WHEN 'Name' THEN Name END, CASE pOrderBy WHEN 'Price' THEN Price END, ProductId //
CREATE PROCEDURE GetProductByCategoryId(pCategoryId INT, pOrderBy VARCHAR(20), pPageIndex INT, pPageSize INT)
BEGIN
    DECLARE vSkip INT DEFAULT (pPageIndex - 1) * pPageSize;
    SELECT * FROM Products WHERE CategoryId = pCategoryId
    ORDER BY CASE pOrderBy WHEN 'Name' THEN Name END, CASE pOrderBy WHEN 'Price' THEN Price END, ProductId
    LIMIT vSkip, pPageSize;
END //
CREATE PROCEDURE GetCountProductsByCategoryId(pCategoryId INT)
    SELECT COUNT(*) AS Total FROM Products WHERE CategoryId = pCategoryId //
CREATE PROCEDURE GetProductDetailByProductID(pProductId INT)
    SELECT p.*, c.Name AS CategoryName FROM Products p JOIN Categories c ON c.CategoryId = p.CategoryId
    WHERE p.ProductId = pProductId //
CREATE PROCEDURE GetProductsRelate(pProductId INT)
    SELECT r.* FROM Products p JOIN Products r ON r.CategoryId = p.CategoryId AND r.ProductId <> p.ProductId
    WHERE p.ProductId = pProductId ORDER BY r.ProductId //

CREATE PROCEDURE GetReviewByProductId(pProductId INT, pPageIndex INT, pPageSize INT)
BEGIN
    DECLARE vSkip INT DEFAULT (pPageIndex - 1) * pPageSize;
    SELECT * FROM Reviews WHERE ProductId = pProductId ORDER BY ReviewId DESC LIMIT vSkip, pPageSize;
END //
CREATE PROCEDURE GetCountReviewByProductId(pProductId INT)
    SELECT COUNT(*) AS Total FROM Reviews WHERE ProductId = pProductId //
CREATE PROCEDURE AddReview(pProductId INT, pAuthor VARCHAR(100), pEmail VARCHAR(100), pContent VARCHAR(2000))
    INSERT INTO Reviews (ProductId, Author, Email, Content) VALUES (pProductId, pAuthor, pEmail, pContent) //

CREATE PROCEDURE GetProductsBestSell()
    SELECT p.*, SUM(d.Quantity) AS Quantity FROM Products p JOIN OrderDetails d ON d.ProductId = p.ProductId
    GROUP BY p.ProductId ORDER BY Quantity DESC, p.ProductId //

CREATE PROCEDURE GetAllLocations()
    SELECT * FROM Locations ORDER BY LocationId //
CREATE PROCEDURE GetLocationByLocationId(pLocationId INT)
    SELECT * FROM Locations WHERE LocationId = pLocationId //
CREATE PROCEDURE GetAllMessages()
    SELECT * FROM Messages ORDER BY MessageId //
CREATE PROCEDURE GetMessageByMessageId(pMessageId INT)
    SELECT * FROM Messages WHERE MessageId = pMessageId //
CREATE PROCEDURE GetMessagesCategoryId(pCategoryId INT)
    SELECT * FROM Messages WHERE CategoryId = pCategoryId ORDER BY MessageId //

CREATE PROCEDURE InsertNewOrder(pUsername VARCHAR(50), pTime DATETIME, pName VARCHAR(100), pAddress VARCHAR(200),
    pLocationId INT, pEmail VARCHAR(100), pSex VARCHAR(10), pPhone VARCHAR(20), pMessageContent VARCHAR(500),
    pCardNumber VARCHAR(30))
    INSERT INTO Orders (UserName, Time, Name, Address, LocationId, Email, Sex, Phone, MessageContent, CardNumber)
    VALUES (pUsername, pTime, pName, pAddress, pLocationId, pEmail, pSex, pPhone, pMessageContent, pCardNumber) //
CREATE PROCEDURE InsertOrderDetails(pOrderId INT, pProductId INT, pQuantity INT, pPrice DECIMAL(10, 2))
    INSERT INTO OrderDetails (OrderId, ProductId, Quantity, Price) VALUES (pOrderId, pProductId, pQuantity, pPrice) //
CREATE PROCEDURE GetOrderIdLastestByUserName(pUsername VARCHAR(50))
    SELECT OrderId FROM Orders WHERE UserName = pUsername ORDER BY OrderId DESC LIMIT 1 //

-- Admin
CREATE PROCEDURE GetAllCustomers()
    SELECT * FROM Customers ORDER BY UserName //
CREATE PROCEDURE searchCusByName(pName VARCHAR(50))
    SELECT * FROM Customers WHERE UserName LIKE CONCAT('%', pName, '%') ORDER BY UserName //
CREATE PROCEDURE Updateuser(pUserId VARCHAR(36), pIsAproved BOOLEAN)
    UPDATE Customers SET IsApproved = pIsAproved WHERE UserId = pUserId //

CREATE PROCEDURE GetAllOrders()
    SELECT * FROM Orders ORDER BY OrderId //
CREATE PROCEDURE selectOrder_By_OrderId(pOrderId INT)
    SELECT * FROM Orders WHERE OrderId = pOrderId //
CREATE PROCEDURE SearchOrderByCusName(pName VARCHAR(50))
    SELECT * FROM Orders WHERE UserName LIKE CONCAT('%', pName, '%') ORDER BY OrderId //
CREATE PROCEDURE getOrderOfCus(pUserName VARCHAR(50))
    SELECT * FROM Orders WHERE UserName = pUserName ORDER BY OrderId //
CREATE PROCEDURE GetProductInOrder(pOrderId INT)
    SELECT p.Name, d.Quantity, d.Price FROM OrderDetails d JOIN Products p ON p.ProductId = d.ProductId
    WHERE d.OrderId = pOrderId ORDER BY p.ProductId //

DELIMITER ;
