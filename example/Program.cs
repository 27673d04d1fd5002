using System;
using LorbeBex.DAL;

// Signs a customer in by mobile number, changes the names, and prints the profile.
var repository = new DataRepository();
long userId = repository.Login(new DAL_LoginReq { MobileNo = "9000000001", FirstName = "Asha" });
repository.DAL_UpdateProfile(new DAL_AddProfileReq { UserId = userId, FirstName = "Asha", LastName = "Rao" });
var customer = repository.GetCustomer(userId);
Console.WriteLine($"UserId {customer.UserId}: {customer.FirstName} {customer.LastName}, {customer.MobileNo}");
