<%@ Page Language="C#" %>
<html>
<body>
    <% throw new InvalidOperationException("This page throws for the tests."); %>
</body>
</html>
