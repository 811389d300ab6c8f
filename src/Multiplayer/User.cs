/*
 * Holds one leaderboard entry of name, score and level, and converts it to and from a dictionary
 * keyed by the same three strings. Both constructors end in UserValidation, so a missing key
 * leaves its default (empty name or -1), and construction throws.
 */
using System.Collections.Generic;
using System;
namespace Multiplayer{
public class User {
public string name = string.Empty;
public int score = -1;
public int level = -1;
private string keyName = "name";
private string keyScore = "score";
private string keyLevel = "level";
public User(string name, int score, int level){
this.name = name;
this.score = score;
this.level = level;
UserValidation();
}
public User(Dictionary<string, object> data){
if (data.ContainsKey (keyName)) {
name = (string)data[keyName];
}
if (data.ContainsKey (keyScore)) {
// Stored values must be boxed longs; a boxed int or any other type throws InvalidCastException
// here.
score = (int)(long)data[keyScore];
}
if (data.ContainsKey (keyLevel)) {
level = (int)(long)data[keyLevel];
}

UserValidation();
}
void UserValidation(){
if (string.IsNullOrEmpty (name)) {
throw new Exception("invalid name");
}
if (score < 0) {
throw new Exception("invalid scope");
}
if (level < 0) {
throw new Exception("invalid level");
}
}
public Dictionary<string, object> ToDictionary(){
return new  Dictionary<string, object> {
{keyName, name},
{keyScore, score},
{keyLevel, level},
};
}
}
}
