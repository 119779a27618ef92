/// <summary>
/// One row of the questions table in game.db.
/// </summary>
public class QuestionModel
{
    public int id;
    public string question_id;
    public string desc;
    public string content_type;
    public string answer;
    public string error_answer;
    public string play_url;
}
